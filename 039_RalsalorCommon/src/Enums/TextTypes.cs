/*
 * Flags for text kinds where Normal is 0, so values combine by OR; for example,
 * Superscript|Underline is 10.
 */
using System;

namespace Ralsalor.Common.Enums
{
    [Flags]
    public enum TextTypes
    {
        Normal = 0,
        Symbol = 1,
        Superscript = 2,
        Subscript = 4,
        Underline = 8
    };
}
