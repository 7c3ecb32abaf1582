/*
 * Printer-keyed counterpart of IDataImportConnector. Each member takes a printer id first, and
 * there is no support check.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.DataImport
{
    public interface IDataImportManagementService
    {
        ISettingsAreaViewModel CreateSettingsAreaViewModel(int printerId, IColumnsViewModel columns, string contentTemplate, IMarkerSettingsContextBase settingsContext, IMedia media, MarkerOrientation markerOrientation);
        IMarkerSettingsContextBase CreateWinSignContext(int printerId, int columnCount, bool doubleSide);
        IMarkerSettingsContextBase BuildContextFrom(int printerId, ISettingsAreaViewModel settingsAreaViewModel, bool doubleSide);
        /// <summary>
        /// Unlike the connector's version, this takes no device id; it takes only the printer id,
        /// medium, controller index, template, rows and context.
        /// </summary>
        IList<IMarker> CreateMarkersFor(int printerId, IMedia media, int controllerIndex, TemplateInfo templateInfo, IList<IDataRow> rows, IMarkerSettingsContextBase context);
        IList<string> CreateColumnNames(int printerId, int expectedColumnCount);

        IParsedData ConvertToDataRow(int printerId, IList<IWinsignData> rows, bool doubleSide);

        /// <summary>
        /// CheckValidation yields one pass or fail result, while GetErrors returns the individual
        /// messages for the same rows and context.
        /// </summary>
        bool CheckValidation(int printerId, IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext);
        IList<string> GetErrors(int printerId, IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext, bool isContinuous);

        DataImportQueryInfo CreateDataImportQueryInfo(int printerId);
    }
}
