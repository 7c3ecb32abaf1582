/*
 * Device option flags stored in a byte, one bit each (1, 2, 4, 8), so several options can be
 * combined in a single value.
 */
using System;

namespace Ralsalor.Core.Printing
{
    [Flags]
    public enum DeviceOptions : byte
    {
        None = 0,
        InvertedHorizontalDisplacement = 1,
        EnableLowerPrintHead = 1 << 1,
        DisableLowerPrintHead = 1 << 2,
        FlipLabel = 1 << 3,
    }
}
