/*
 * Contract for one part of a variable sequence, where Copy returns an independent duplicate.
 */
using System;

namespace Ralsalor.Core.ViewModels
{
	public interface IVariableSequencePart
	{
		VariableType PartType { get; set; }

		string Text { get; set; }

		Guid ReferenceId { get; set; }

		string SelectedFormat { get; set; }

		IVariableSequencePart Copy();
	}
}
