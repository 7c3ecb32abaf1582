/*
 * Declares a factory that builds markers from imported data rows for a media, device, controller
 * index and document template, guided by an MK settings context.
 */
#region

using System.Collections.Generic;
using Ralsalor.Core.DataImport;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public interface IMkImportedMarkersFactory
    {
        IList<IMarker> CreateFor(IMedia media, int deviceId, int controllerIndex, string documentTemplate,
            bool isDocumentTemplate, IList<IDataRow> rows, IMkSettingsContext context);
    }
}
