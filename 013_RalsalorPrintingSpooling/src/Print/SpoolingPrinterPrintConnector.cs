using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.LaserPrinters.Model;

namespace Ralsalor.Printing.Spooling.Print;

/// <summary>
/// Print connector part shared by the spooler printers: each marker copy becomes a preview placed
/// in a cell of the sheet grid. The subclass names the preview template and implements the rest of
/// IPrintConnector.
/// </summary>
public abstract class SpoolingPrinterPrintConnector
{
    protected abstract string PreviewTemplateName { get; }

    /// <summary>
    /// Exactly one controller is expected; none or several throw.
    /// </summary>
    public IMarkerPreviewViewModel UpdateControllerByPrintSettings(int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings)
    {
        if (controllers.Count == 0)
        {
            throw new NotSupportedException();
        }

        return new LaserPrinterMarkerPreviewViewModel(controllers.Single(), PreviewTemplateName);
    }

    /// <summary>
    /// Every marker is its own group; a sheet printer prints nothing in parallel.
    /// </summary>
    public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
    {
        return markers.Select(marker => new List<IMarker> { marker }).ToList<IList<IMarker>>();
    }
}
