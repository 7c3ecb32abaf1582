/*
 * Cloud text data source: its text, a fixed flag, and metadata entries giving offset, length and
 * baseline alignment.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudComponentTextDataSource : ICloudComponentDataSource
    {
        bool IsFixed { get; set; }
        string Text { get; set; }
        IList<ICloudTextMetadata> Metadata { get; set; }
    }
}
