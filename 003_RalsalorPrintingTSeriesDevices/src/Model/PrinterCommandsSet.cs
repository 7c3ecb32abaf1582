/*
 * Wraps a list of printer command bytes; the constructor keeps the caller's list itself, so later
 * changes to that list show through Commands.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public class PrinterCommandsSet
    {
        private readonly IList<byte> _commands;

        public PrinterCommandsSet(IList<byte> commands)
        {
            _commands = commands;
        }

        public IList<byte> Commands
        {
            get { return _commands; }
        }
    }
}
