/*
 * Adapts the shared Ralsalor data import connector to the T2000 printer. The constructor passes
 * the T2000 settings area factory and the T2000 validation service to the base, and IsSupported
 * claims only the T2000 printer code.
 */
using System;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T2000.DataImport
{
    public class T2000RalsalorDataImportConnector : RalsalorDataImportConnector
    {
        #region Constructors

        public T2000RalsalorDataImportConnector(ISerializer serializer,
            IImportedMarkersFactory importedMarkersFactory,
            Func<IT2000RalsalorSettingsAreaViewModel> createRalsalorSettingsAreaViewModel,
            IWinsignDataConverter winsignDataConverter, IT2000RalsalorValidationService ralsalorValidationService) :
            base(serializer, importedMarkersFactory, createRalsalorSettingsAreaViewModel, winsignDataConverter,
                ralsalorValidationService)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only an exact match with the T2000 code returns true, so any other printer id makes this
        /// connector decline.
        /// </summary>
        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.T2000;
        }

        #endregion
    }
}
