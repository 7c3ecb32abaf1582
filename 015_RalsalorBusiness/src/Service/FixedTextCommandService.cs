/*
 * Builds set-fixed-text commands from a factory delegate, and asks the properties-pane connector
 * that claims a printer ID whether that printer supports fixed text. Each call to
 * CreateSetFixedTextCommand gets a new command from the delegate and passes it the component and
 * flag before returning it.
 */
using System;
using System.Linq;
using Ralsalor.Business.Command;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service
{
    public class FixedTextCommandService : IFixedTextCommandService
    {
        private readonly Func<ISetFixedTextCommand> _createSetFixedTextCommand;
        private readonly IPropertiesPaneConnector[] _connectors;

        public FixedTextCommandService(Func<ISetFixedTextCommand> createSetFixedTextCommand, IPropertiesPaneConnector[] connectors)
        {
            _createSetFixedTextCommand = createSetFixedTextCommand;
            _connectors = connectors;
        }


        public ISetFixedTextCommand CreateSetFixedTextCommand(IEditableGridComponentViewModel componentViewModel, bool @fixed)
        {
            ISetFixedTextCommand command = _createSetFixedTextCommand();
            command.SetParameters(componentViewModel, @fixed);
            return command;
        }


        public bool CanUseFixedText(int printerId)
        {
            // If several connectors support the ID, the one earliest in the array decides.
            var connector = _connectors.FirstOrDefault(e => e.IsSupported(printerId));

            // A printer with no matching connector throws NotSupportedException instead of
            // returning false.
            if (connector == null)
            {
                throw new NotSupportedException($"Connector for printer with ID {printerId} not found");
            }

            return connector.CanUseFixedText();
        }
    }
}
