/*
 * Turns one-dimensional barcode settings and content into a bitmap. It looks up the requested code
 * type in a table of Telerik barcode control factories and sets text, checksum and caption display
 * on the new control. It then hands the control to the shared base-class export, which sizes, lays
 * out and exports it to a PNG-backed bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Barcode;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class Barcode1DRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        /// <summary>
        /// Maps each supported 1D code type to a factory, so every Render call builds a fresh
        /// control rather than reusing one between calls.
        /// </summary>
        private readonly IDictionary<BarcodeType, System.Func<BarcodeBase>> _controlsFactoryMap = new Dictionary<BarcodeType, System.Func<Telerik.Windows.Controls.Barcode.BarcodeBase>>
            {
                {BarcodeType.Code128, () => new RadBarcode128()},
                {BarcodeType.Code128A, () => new RadBarcode128A()},
                {BarcodeType.Code128B, () => new RadBarcode128B()},
                {BarcodeType.Code128C, () => new RadBarcode128C()},
                {BarcodeType.Code39, () => new RadBarcode39()},
                {BarcodeType.Code39Extended, () => new RadBarcode39Extended()},
                {BarcodeType.Ean13, () => new RadBarcodeEAN13()},
                {BarcodeType.Ean8, () => new RadBarcodeEAN8()},
                {BarcodeType.Code11, () => new RadBarcode11()},
                {BarcodeType.MSI, () => new RadBarcodeMSI()},
                {BarcodeType.Postnet, () => new RadBarcodePostnet()},
                {BarcodeType.Code25Standard, () => new RadBarcode25Standard()},
                {BarcodeType.Code25Interleaved, () => new RadBarcode25Interleaved()},
                {BarcodeType.Code93, () => new RadBarcode93()},
                {BarcodeType.Code93Extended, () => new RadBarcode93Extended()},
                {BarcodeType.UpcA, () => new RadBarcodeUPCA()},
                {BarcodeType.UpcE, () => new RadBarcodeUPCE()},
                {BarcodeType.Codabar, () => new RadBarcodeCodebar()},
            };

        public Barcode1DRenderer(IElementExporter elementExporter)
            : base(elementExporter)
        {
        }

        /// <summary>
        /// Claims any settings object that implements IBarcode1DSettings, whatever its code type,
        /// even one with no entry in the factory map.
        /// </summary>
        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings is IBarcode1DSettings;
        }

        /// <summary>
        /// Expects settings that passed IsSupported, because the as-cast below yields null for
        /// anything else and CodeType is then read from it.
        /// </summary>
        public Bitmap Render(IBarcodeSettings settings, string content, bool isNegative)
        {
            var barcode1DSettings = settings as IBarcode1DSettings;

            // When the code type has no factory entry, barcode stays null and is passed to the
            // export unchanged.
            BarcodeBase barcode = null;
            if (_controlsFactoryMap.ContainsKey(barcode1DSettings.CodeType))
            {
                barcode = _controlsFactoryMap[barcode1DSettings.CodeType]();
                barcode.Text = content;
                barcode.ShowChecksum = barcode1DSettings.ShowChecksum;
                barcode.ShowText = barcode1DSettings.ShowText;
            }
            // The element is sized from the same 1D settings, so width and height come from
            // BarcodeWidth and BarcodeHeight.
            return ExportToPng(barcode, barcode1DSettings);
        }
    }
}
