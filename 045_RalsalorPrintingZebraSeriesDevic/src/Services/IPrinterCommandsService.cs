using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    /// <summary>
    /// Represents printer commands factory.
    /// </summary>
    public interface IPrinterCommandsService
    {
        /// <summary>
        /// Creates specified ZPL header for printing in specific media.
        /// </summary>
        /// <param name="settings">The printing settings.</param>
        /// <param name="sensor">The sensor to use in media detection</param>
        /// <param name="isDirectThermal">Determines whether print mode is 'directThermal'</param>
        /// <param name="offsetX">The amount of dots by which a print should be moved on X axis.</param>
        /// <returns>ZPL commands.</returns>
        byte[] CreateHeaderCommand(IZebraPrintDialogPrinterSettings settings, MediaTracking sensor, bool isDirectThermal, decimal offsetX);

        /// <summary>
        /// Creates label template for printing with zero offset for x axis (label placement on numbers print will be updated during printing.)
        /// </summary>
        /// <param name="markerWidth">The printing marker width in millimeters.</param>
        /// <param name="length">The printing marker length in millimeters.</param>
        /// <param name="settings">The printing settings.</param>
        /// <param name="documentFrame">The printing marker frame.</param>
        /// <param name="mediaType">The media type information.</param>
        /// <returns>ZPL commands.</returns>
        byte[] CreateLabelTemplate(decimal markerWidth, decimal length, IZebraPrintDialogPrinterSettings settings, IFrameSettings documentFrame, IMediaType mediaType);

        /// <summary>
        /// Creates marker ZPL commands.
        /// </summary>
        /// <param name="markerData">The marker print data.</param>
        /// <param name="componentSettings">The component settings collection.</param>
        /// <param name="gridDimension">The grid dimenstion.</param>
        /// <param name="settings">The printing settings.</param>
        /// <param name="media">The media.</param>
        /// <returns>ZPL commands.</returns>
        byte[] CreateLabelContent(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IMarkerGridDimension gridDimension, IZebraSeriesPrintMediaSettings settings, IMedia media);
    }
}
