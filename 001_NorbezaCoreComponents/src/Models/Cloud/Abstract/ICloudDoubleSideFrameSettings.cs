/*
 * Frame settings with a second pair of size lists, BackRows and BackColumns, alongside Rows and
 * Columns.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudDoubleSideFrameSettings : ICloudFrameSettings, ICloudComponentSettings
    {
        IList<decimal> BackRows { get; }
        IList<decimal> BackColumns { get; }
    }
}
