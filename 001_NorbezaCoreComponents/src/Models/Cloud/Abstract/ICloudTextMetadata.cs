/*
 * Marks a span of text, Length long from Offset, with a baseline alignment.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudTextMetadata
    {
        int Offset { get; set; }
        int Length { get; set; }
        BaselineAlignment Alignment { get; set; }
    }
}
