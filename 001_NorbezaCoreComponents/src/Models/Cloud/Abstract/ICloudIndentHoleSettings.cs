/*
 * Cloud hole settings extended with an indent: its IndentType and a double width and height.
 */
using MarkOnline.Core.Enums;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudIndentHoleSettings : ICloudHoleSettings
    {
        IndentType IndentType { get; set; }
        double IndentWidth { get; set; }
        double IndentHeight { get; set; }
    }
}
