using System;

namespace Ralsalor.Core.CommandParameters
{
    /// <summary>
    /// Combine one action flag with one position flag, e.g. RemoveLeft is 0x2 | 0x4 = 0x6.
    /// </summary>
    [Flags]
    public enum TextChangeOperations
    {
        None = 0x0,

        Add = 0x1,
        Remove = 0x2,

        Left = 0x4,
        Middle = 0x8,
        Right = 0x10,
        Full = 0x20,

        /// <summary>
        /// Merge and Insert are separate bits that may be added to the above.
        /// </summary>
        Merge = 0x40,
        Insert = 0x80,

        RemoveLeft = Remove | Left,
        RemoveMiddle = Remove | Middle,
        RemoveRight = Remove | Right,
        RemoveFull = Remove | Full,

        AddLeft = Add | Left,
        AddMiddle = Add | Middle,
        AddRight = Add | Right,
        AddNew = Add | Full,

        /// <summary>
        /// The names the text manipulation services of Ralsalor.Business use for the same bits: a
        /// created or whole run is Full (it counts two positions more than its text), and a change
        /// typed into a block of another baseline alignment carries Insert.
        /// </summary>
        NoChange = None,
        Inserted = Add,
        Removed = Remove,
        LeftChanged = Left,
        RightChanged = Right,
        RightPart = Right,
        TransformLowerPosition = Left,
        TransformHigherPosition = Right,
        SplitInline = Middle,
        Created = Full,
        WholeInline = Full,
        Merged = Merge,
        InsertedIntoBlock = Insert,
        CreateInline = Add | Full,
        RemoveInline = Remove | Full,

        /// <summary>
        /// Marks changes that come from an undo.
        /// </summary>
        Undo = 0x100
    }
}
