/*
 * Produces marker templates as strings: a default one from media, device and layout grid, and an
 * import one from row counts, media and device.
 */
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public interface IMkDeviceMarkerTemplateGenerator
    {
        string CreateDefaultTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont);
        string CreateImportTemplate(int rows, int backRows, IMedia media, int deviceId, bool doubleSide);
    }
}
