using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Settings for linear barcodes, adding checksum and human-readable text options to the common
    /// barcode settings.
    /// </summary>
    public interface IBarcode1DSettings : IBarcodeSettings
    {
        /// <summary>
        /// Checksum display and checksum rendering are set separately.
        /// </summary>
        bool DoNotRenderChecksum { get; set; }
        bool ShowChecksum { get; set; }

        bool ShowText { get; set; }

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IBarcode1DSettings target);
    }
}
