/*
 * Connects T-series printers to the properties pane. A printer id is accepted only when
 * PrintersCodes marks it as T-series, fixed text is turned off, and the text data type is the only
 * cell data type offered.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.PropertiesPane
{
    public class RalsalorPropertiesPaneConnector : IPropertiesPaneConnector
    {
        public const string ConnectorKey = nameof(RalsalorPropertiesPaneConnector);

        private readonly Func<ITextCellDataTypeViewModel> createText;

        public RalsalorPropertiesPaneConnector(Func<ITextCellDataTypeViewModel> createText)
        {
            this.createText = createText;
        }

        public bool IsSupported(int printerId)
        {
            return PrintersCodes.IsTSeriesPrinter(printerId);
        }

        public bool CanUseFixedText() => false;

        public IList<ICellDataTypeViewModel> SupportedDataTypeViewModels()
        {
            // Calls the factory on every request, so each returned list holds a fresh text view
            // model.
            return new List<ICellDataTypeViewModel> { createText() };
        }
    }
}
