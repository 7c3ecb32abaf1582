using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Common barcode settings; size values are in printer dots, not millimetres.
    /// </summary>
    public interface IBarcodeSettings : IComponentDataSourceSettings
    {
        /// <summary>
        /// Gets or sets barcode module width in dots in range 1 to 20
        /// </summary>
        int BarcodeWidth { get; set; }

        /// <summary>
        /// Gets or sets barcode height in dots
        /// </summary>
        int BarcodeHeight { get; set; }

        /// <summary>
        /// Selects which symbology the remaining settings are applied to.
        /// </summary>
        BarcodeType CodeType { get; set; }
    }
}
