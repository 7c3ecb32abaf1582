/*
 * One part of a variable data sequence: its VariableType, optional text, a referenced Guid and a
 * chosen format string. ComponentVariableDataSource.Clone uses Copy to duplicate each part.
 */
using System;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.MarkerComponents
{
	public class VariableSequencePart : IVariableSequencePart
	{
		#region Implementation of IVariableSequencePart

		/// <summary>
		/// Type of variable
		/// </summary>
		public VariableType PartType { get; set; }

		/// <summary>
		/// Optional text
		/// </summary>
		public string Text { get; set; }

		public Guid ReferenceId { get; set; }

		/// <summary>
		/// Selected format
		/// </summary>
		public string SelectedFormat { get; set; }

		/// <summary>
		/// Copies all four properties. Guid is a value type and strings are immutable, so the copy
		/// shares no mutable state with this part.
		/// </summary>
		public IVariableSequencePart Copy()
		{
			return new VariableSequencePart
			{
				PartType = this.PartType,
				SelectedFormat = this.SelectedFormat,
				Text = this.Text,
				ReferenceId = this.ReferenceId
			};
		}

		#endregion
	}
}
