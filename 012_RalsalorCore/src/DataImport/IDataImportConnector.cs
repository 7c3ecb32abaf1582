/*
 * Per-printer data import contract. It builds the settings area and the marker settings context,
 * converts IWinsignData rows, validates rows against a context, and turns them into markers for a
 * medium and a template.
 */
using System.Collections.Generic;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.DataImport
{
    public interface IDataImportConnector
    {
        /// <summary>
        /// Tells whether this connector handles the given printer id; none of the other members
        /// take a printer id.
        /// </summary>
        bool IsSupported(int printerId);

        ISettingsAreaViewModel CreateSettingsAreaViewModel(IColumnsViewModel columns, string contentTemplate, IMarkerSettingsContextBase settingsContext, IMedia media, MarkerOrientation markerOrientation);
        IMarkerSettingsContextBase CreateWinSignContext(int columnsCount, bool doubleSide);
        IMarkerSettingsContextBase BuildContextFrom(ISettingsAreaViewModel settingsAreaViewModel, bool doubleSide);
        IList<IMarker> CreateMarkersFor(IMedia media, int deviceId, int controllerIndex, TemplateInfo templateInfo, IList<IDataRow> rows, IMarkerSettingsContextBase context);
        IList<string> CreateColumnNames(int expectedColumnCount);

        IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide);
        bool CheckValidation(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext);
        /// <summary>
        /// Where CheckValidation gives a single answer, this returns the individual messages, with
        /// an isContinuous flag.
        /// </summary>
        IList<string> GetErrors(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext, bool isContinuous);

        DataImportQueryInfo CreateDataImportQueryInfo();
    }
}
