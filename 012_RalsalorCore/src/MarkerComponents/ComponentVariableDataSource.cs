/*
 * Data source built from an ordered list of variable sequence parts, which Clone duplicates one
 * part at a time.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.MarkerComponents
{
	public class ComponentVariableDataSource : IComponentVariableDataSource
	{
		public ComponentVariableDataSource()
		{
			Sequence = new List<IVariableSequencePart>();
		}

		#region Implementation of ICloneable

		public object Clone()
		{
			var result = new ComponentVariableDataSource();
			// Each part goes through Copy, so editing the clone's parts leaves the source's parts
			// unchanged.
			Sequence.ForEach(x =>
				{
					result.Sequence.Add(x.Copy());
				});
			return result;
		}

		#endregion

		#region Implementation of IComponentVariableDataSource

		public IList<IVariableSequencePart> Sequence { get; set; }

		#endregion
	}
}
