/*
 * Declares the contract for turning imported data rows into markers for one media, device and
 * controller index, given a document template and a settings context.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public interface IGridReliantImportedMarkersFactory
    {
        IList<IMarker> CreateFor(
            IMedia media,
            int deviceId,
            int controllerIndex,
            string documentTemplate,
            bool isDocumentTemplate,
            IList<IDataRow> rows, IGridReliantSettingsContext context);
    }
}
