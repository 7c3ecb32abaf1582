/*
 * Describes a span of text by its offset and length, with baseline alignment and cloning.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface ITextMetadata
    {
        int Offset { get; set; }

        int Length { get; set; }

        BaselineAlignment Alignment { get; set; }

        object Clone();
    }
}
