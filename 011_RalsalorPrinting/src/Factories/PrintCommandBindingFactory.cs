/*
 * Adds one global shortcut, Ctrl+P, bound to the print command that IPrintCommandService holds, so
 * the key runs the same command as the print buttons.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.Factories
{
    /// <summary>
    /// Ctrl+P runs the print command.
    /// </summary>
    public class PrintCommandBindingFactory : IGlobalKeyBindingFactory
    {
        private readonly IPrintCommandService _printCommandService;

        public PrintCommandBindingFactory(IPrintCommandService printCommandService)
        {
            _printCommandService = printCommandService;
        }

        /// <summary>
        /// A new list is built on each call, but every binding shares the service's single print
        /// command object.
        /// </summary>
        public IList<ICommandBindingViewModel> CreateCommandBindingViewModel()
        {
            return new List<ICommandBindingViewModel>
            {
                new CommandBindingViewModel(_printCommandService.PrintCommand, Key.P, ModifierKeys.Control)
            };
        }
    }
}
