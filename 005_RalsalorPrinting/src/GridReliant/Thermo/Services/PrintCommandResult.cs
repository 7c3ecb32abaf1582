/*
 * Wraps a list of command byte arrays; Commands returns the very list given to the constructor,
 * not a copy.
 */
namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    using System.Collections.Generic;

    public class PrintCommandResult
    {
        private readonly IList<byte[]> _commands;

        public PrintCommandResult(IList<byte[]> commands)
        {
            _commands = commands;
        }

        public IList<byte[]> Commands => _commands;
    }
}
