/*
 * Describes one barcode type: its kind, a default value, and a check of text against barcode
 * settings.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public interface IBarcodeInfo
    {
        BarcodeType BarcodeType { get; }
        string DefaultValue { get; }
        bool CheckValue(string text, IBarcodeSettings settings);
    }
}
