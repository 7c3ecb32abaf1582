/*
 * Wraps a list of byte arrays as print commands; MkPrintStepStatus keeps one as PrintBatches.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PrintCommandResult
    {
        public PrintCommandResult(IList<byte[]> commands)
        {
            Commands = commands;
        }

        public IList<byte[]> Commands { get; }
    }
}
