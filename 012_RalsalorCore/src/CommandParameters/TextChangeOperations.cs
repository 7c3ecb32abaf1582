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
        AddNew = Add | Full
    }
}
