/*
 * Creates component settings. Frame, disabled, image, PDF417 and Data Matrix settings come from
 * single calls that take all values as arguments. Text box, 1D barcode and QR code settings come
 * from staged builders.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Builders;
using Ralsalor.Common.Models;

namespace Ralsalor.Core.Factories
{
    public interface IMarkerSettingsFactory
    {
        /// <summary>
        /// One frame overload works from frame type, margin mode, width, alignment and left. The
        /// other works from width, top and left margins and a settings grid.
        /// </summary>
        IFrameSettings CreateFrameSettingsFor(FrameType frameType, MarginMode marginMode, decimal width, Alignment alignment, int left);
        IFrameSettings CreateFrameSettingsFor(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid);
        IDisabledSettings CreateDisabledSettingsFor(Guid id);
        IImageSettings CreateImageSettingsFor(Guid id, int imageWidth, int imageHeight, Byte[] imageData, Boolean preserveColor, Boolean autoSize, String sourcePath, Int32 blackSamplingLevel);
        IPdf417Settings CreatePdf417SettingsFor(Guid id, int barcodeWidth, int barcodeHeight, Pdf417Properties pdf417Properties, bool invertColors);
        IDataMatrixSettings CreateDataMatrixSettingsFor(Guid id, int barcodeWidth, int barcodeHeight, int dotSize, bool invertColors, bool autoSize, BarcodeType barcodeType);

        /// <summary>
        /// Each method returns the entry stage of its builder; the settings exist only after the
        /// final stage's Build.
        /// </summary>
        ITextBoxSettingsIdBuilder NewTextBoxSettingsBuilder();
        IBarcode1DSettingsIdBuilder NewBarcode1DSettingsBuilder();
        IQrCodeSettingsIdBuilder NewQrCodeSettingsBuilder();
    }
}
