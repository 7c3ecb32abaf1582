/*
 * Flags for side support; BothSides combines OneSide (1) and DoubleSide (2) into 3.
 */
using System;

namespace Ralsalor.Core.Printing
{
    [Flags]
    public enum DeviceCapabilities
    {
        None = 0,
        OneSide = 1,
        DoubleSide = 1 << 1,
        BothSides = OneSide | DoubleSide
    }
}
