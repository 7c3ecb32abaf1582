/*
 * Printer command carrying write and read buffers, amounts, an offset, a delay, a byte predicate
 * and a pre-action. Run receives a send-and-read delegate and a send delegate, and returns a
 * boolean.
 */
using System;
using System.Collections.Generic;

namespace Ralsalor.Core
{
    public interface IPrinterConnectorCommand
    {
        Boolean NeedResult { get; set; }
        Byte[] Buffer { get; set; }
        Byte[] ReadBuffer { get; set; }
        Int32 ReadAmount { get; set; }
        Int32 WriteAmount { get; set; }
        Int32 MaxReadAmount { get; set; }
        Int32 Offset { get; set; }
        Int32 PostCommandDelay { get; set; }
        Func<IList<Byte>, Boolean> Predicate { get; set; }
        Func<Boolean> PreAction { get; set; }
        Boolean Run(Func<Byte[],Int32,Int32,Byte[]> sendAndReadFunc, Func<Byte[], Int32, Int32, Int32> sendFunc);
    }
}
