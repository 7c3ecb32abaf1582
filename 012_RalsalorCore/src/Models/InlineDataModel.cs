/*
 * Places a text run with a baseline alignment at absolute positions that reserve one slot before
 * its text and one after it.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.Models
{
    public class InlineDataModel : IAbsolutePositionModel
    {
        public int CursorOffset { get; }
        public BaselineAlignment BaselineAlignment { get; }
        public string Text { get; }

        public int TextLength => Text?.Length ?? 0;

        public InlineDataModel(BaselineAlignment baselineAlignment, string text, int cursorOffset)
        {
            BaselineAlignment = baselineAlignment;
            Text = text;
            CursorOffset = cursorOffset;
        }

        /// <summary>
        /// Example: CursorOffset 4 and text "ab" give a start of 5, content at 6–7, an end of 8 and
        /// a length of 4. A null text gives a length of 2 with an empty content span.
        /// </summary>
        public int AbsoluteStartPosition => CursorOffset + 1;
        public int AbsoluteEndPosition => AbsoluteStartPosition + AbsoluteLength - 1;

        public int AbsoluteContentStartPosition => AbsoluteStartPosition + 1;
        public int AbsoluteContentEndPosition => AbsoluteContentStartPosition + TextLength - 1;

        public int AbsoluteLength => TextLength + 2;
    }
}
