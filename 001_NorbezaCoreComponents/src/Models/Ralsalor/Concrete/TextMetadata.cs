/*
 * Marks a span by offset and length together with a baseline alignment; Clone returns a new
 * instance with the same three values.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class TextMetadata : ITextMetadata
    {
        public int Offset { get; set; }
        public int Length { get; set; }
        public BaselineAlignment Alignment { get; set; }

        public object Clone()
        {
            return new TextMetadata {Alignment = Alignment, Offset = Offset, Length = Length};
        }
    }
}
