/*
 * Declares two-stage template printing, implemented by PrintingTemplateService. The first call
 * returns template commands with the deserialized components and the grid. The second builds
 * content commands for a named file from marker data, those components and that grid.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrintingTemplateService
    {
        TemplateResult CreateTemplateCommandsSet(IMarkingDocument markingDocument, IMarkerTemplate markerTemplate, IMedia media, IList<TextModel> markerData, IMkPrintDialogPrinterSettings printerSettings, DeviceOptions options);  
      
        byte[] CreateTemplateContentCommandsSet(
                      IList<IMarkerData> markerData, 
                      IList<IComponentSettings> templateComponents, 
                      IMedia media, 
                      IMarkerGridDimension gridDimension, 
                      bool duplicateFrontOnBackSide, 
                      IMkPrintDialogPrinterSettings printerSettings, 
                      string fileName
        );

        /// <summary>
        /// Builds command bytes from a file name and an image name; PrintingTemplateService passes
        /// both straight to the printer commands service.
        /// </summary>
        byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName);
    }
}
