/*
 * Ralsalor variable data source whose sequence is a list of IVariableSequencePart entries.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IComponentVariableDataSource : IComponentDataSource
    {
        IList<IVariableSequencePart> Sequence { get; set; }
    }
}
