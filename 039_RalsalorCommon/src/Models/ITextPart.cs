using Ralsalor.Common.Enums;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Part of text, one style only
    /// </summary>
    public interface ITextPart
    {
        /// <summary>
        /// Type has no setter, so Add only appends characters that share this part's single style.
        /// </summary>
        TextTypes Type { get; }
        TextPositions Position {get; set; }

        string Text { get; }

        void Add(char character);
    }
}
