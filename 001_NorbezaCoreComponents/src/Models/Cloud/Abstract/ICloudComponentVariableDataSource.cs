/*
 * Cloud variable data source whose content is a list of ICloudVariableSequencePart entries.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudComponentVariableDataSource : ICloudComponentDataSource
    {
        IList<ICloudVariableSequencePart> Sequence { get; set; }
    }
}
