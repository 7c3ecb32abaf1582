/*
 * PDF417 barcode settings: column and row counts, an integer error correction level, ECI and UTF-8
 * switches and a dot size. The shared barcode width, height and type come from IBarcodeSettings.
 */
using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IPdf417Settings : IBarcodeSettings
    {
        int BarcodeColumns { get; set; }
        int BarcodeRows { get; set; }
        int ErrorCorrectionLevel { get; set; }
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
        int DotSize { get; set; }


        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IPdf417Settings target);
    }
}
