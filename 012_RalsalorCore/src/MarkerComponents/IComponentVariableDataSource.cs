/*
 * Data source contract whose content is a settable list of variable sequence parts.
 */
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.MarkerComponents
{
	public interface IComponentVariableDataSource : IComponentDataSource
	{
		IList<IVariableSequencePart> Sequence { get; set; }
	}
}
