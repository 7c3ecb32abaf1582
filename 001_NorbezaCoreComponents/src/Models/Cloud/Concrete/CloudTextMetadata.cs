/*
 * Marks a character range, given by Offset and Length, with a baseline alignment.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudTextMetadata : Abstract.ICloudTextMetadata
    {
        public int Offset { get; set; }
        public int Length { get; set; }
        public BaselineAlignment Alignment { get; set; }
    }
}
