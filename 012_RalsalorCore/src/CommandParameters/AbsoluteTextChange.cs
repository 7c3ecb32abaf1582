/*
 * Mutable record of one text edit. The constructor sets the operation, relative offset, added and
 * removed lengths and alignment; callers fill in the position and the before and after text later.
 */
using Norbeza.Core.Components.Enums;using System;

namespace Ralsalor.Core.CommandParameters
{
    public class AbsoluteTextChange
    {
        /// <summary>
        /// Index is the only property that is fixed after construction; all the others have public
        /// setters.
        /// </summary>
        public int Index { get; }

        public int Position { get; set; }

        public TextChangeOperations Operation { get; set; }

        public int RelativeOffset { get; set; }

        public int AddedLength { get; set; }

        public int RemovedLength { get; set; }

        public string CurrentText { get; set; }

        public string PreviousText { get; set; }

        public BaselineAlignment Alignment { get; set; }

        public AbsoluteTextChange(int index, TextChangeOperations operation, int relativeOffset, int addedLength, int
            removedLength, BaselineAlignment alignment)
        {
            // Position, CurrentText and PreviousText are not set here, so they start as 0, null
            // and null.
            Index = index;
            Operation = operation;
            RelativeOffset = relativeOffset;
            AddedLength = addedLength;
            RemovedLength = removedLength;
            Alignment = alignment;
        }
    }
}
