/*
 * Data source that holds one text value and an IsFixed flag, and Clone copies both values.
 */
using System;

namespace Ralsalor.Core.MarkerComponents
{
	public class ComponentTextDataSource : IComponentTextDataSource
	{
		#region Implementation of ICloneable

		/// <summary>
		/// Returns a new instance with both properties copied; sharing the string is harmless
		/// because strings are immutable.
		/// </summary>
		public object Clone()
		{
			return new ComponentTextDataSource
					   {
						   IsFixed = IsFixed,
						   Text = Text
					   };
		}

		#endregion

		#region Implementation of IComponentTextDataSource

		public bool IsFixed { get; set; }

		public string Text { get; set; }

		#endregion
	}
}
