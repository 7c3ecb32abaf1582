/*
 * Routes every data import request to the connector that handles the given printer. Each public
 * method picks, from the connectors given to the constructor, the one whose IsSupported returns
 * true for printerId. It forwards the remaining arguments to the matching connector method and
 * returns that result unchanged. Because Single is used, a printer that no connector supports, or
 * that several support, makes the call throw InvalidOperationException rather than choosing one.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Service
{
    public class DataImportManagementService : IDataImportManagementService
    {
        /// <summary>
        /// Searched anew on every call; no choice is cached, so IsSupported is evaluated again for
        /// each request.
        /// </summary>
        private readonly IDataImportConnector[] connectors;

        public DataImportManagementService(IDataImportConnector[] connectors)
        {
            this.connectors = connectors;
        }

        /// <summary>
        /// Builds the settings view model with the chosen connector; the printer id only selects
        /// the connector and is not passed on.
        /// </summary>
        public ISettingsAreaViewModel CreateSettingsAreaViewModel(int printerId, IColumnsViewModel columns,
                                                                  string contentTemplate,
                                                                  IMarkerSettingsContextBase settingsContext,
                                                                  IMedia media, MarkerOrientation markerOrientation)
        {
            return connectors.Single(e => e.IsSupported(printerId)).CreateSettingsAreaViewModel(columns,
                                                                                                contentTemplate,
                                                                                                settingsContext, media,
                                                                                                markerOrientation);
        }

        public IMarkerSettingsContextBase CreateWinSignContext(int printerId, int columnCount, bool doubleSide)
        {
            return connectors.Single(e => e.IsSupported(printerId)).CreateWinSignContext(columnCount, doubleSide);
        }

        /// <summary>
        /// Reads settings back from the view model into a context; it should go to the same
        /// connector that created the view model, which holds as long as the same printerId is
        /// given.
        /// </summary>
        public IMarkerSettingsContextBase BuildContextFrom(int printerId, 
            ISettingsAreaViewModel settingsAreaViewModel, bool doubleSide)
        {
            return connectors.Single(e => e.IsSupported(printerId))
                             .BuildContextFrom(settingsAreaViewModel, doubleSide);
        }

        public IList<IMarker> CreateMarkersFor(int printerId, IMedia media, 
            int controllerIndex, TemplateInfo templateInfo, IList<IDataRow> rows, 
            IMarkerSettingsContextBase context)
        {
            // Unlike the other methods, printerId is passed on to the connector as well as being
            // used to select it.
            return connectors.Single(e => e.IsSupported(printerId))
                .CreateMarkersFor(media, printerId, controllerIndex, templateInfo, rows, context);
        }

        public IList<string> CreateColumnNames(int printerId, int expectedColumnCount)
        {
            return connectors.Single(e => e.IsSupported(printerId)).CreateColumnNames(expectedColumnCount);
        }

        public IParsedData ConvertToDataRow(int printerId, IList<IWinsignData> rows, bool doubleSide)
        {
            return connectors.Single(e => e.IsSupported(printerId)).ConvertToDataRow(rows, doubleSide);
        }

        /// <summary>
        /// Validation and error listing both use the connector chosen for printerId, so rows are
        /// judged by that connector's rules and settings context.
        /// </summary>
        public bool CheckValidation(int printerId, IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext)
        {
            return connectors.Single(e => e.IsSupported(printerId)).CheckValidation(rows, settingsContext);
        }

        public IList<string> GetErrors(int printerId, IList<IDataRow> rows, 
            IMarkerSettingsContextBase settingsContext, bool isContinuous)
        {
            return connectors.Single(e => e.IsSupported(printerId))
                .GetErrors(rows, settingsContext, isContinuous);
        }

        public DataImportQueryInfo CreateDataImportQueryInfo(int printerId)
        {
            return connectors.Single(e => e.IsSupported(printerId)).CreateDataImportQueryInfo();
        }
    }
}
