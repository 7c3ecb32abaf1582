/*
 * Plugs the T1000 settings-area view model factory and T1000 validation service into the shared
 * data-import connector, and overrides only which printers it accepts. All other import behaviour
 * comes from the base class.
 */
using System;

using Norbeza.Infrastructure.Serializers;

using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T1000.DataImport
{
    public class T1000RalsalorDataImportConnector : RalsalorDataImportConnector
    {
        public T1000RalsalorDataImportConnector(
            ISerializer serializer,
            IImportedMarkersFactory importedMarkersFactory,
            Func<IT1000RalsalorSettingsAreaViewModel> createRalsalorSettingsAreaViewModel,
            IWinsignDataConverter winsignDataConverter,
            IT1000RalsalorValidationService ralsalorValidationService) : base(
                serializer,
                importedMarkersFactory,
                createRalsalorSettingsAreaViewModel,
                winsignDataConverter,
                ralsalorValidationService)
        {
        }

        public override bool IsSupported(int printerId)
        {
            // This returns false for the T2000 even though it passes the T-series check, so every
            // other T-series id is accepted.
            return PrintersCodes.IsTSeriesPrinter(printerId) && printerId != PrintersCodes.T2000;
        }
    }
}
