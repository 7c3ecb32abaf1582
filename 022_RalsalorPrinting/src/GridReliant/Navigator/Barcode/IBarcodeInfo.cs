/*
 * Per-symbology descriptor: its type, a sample value, and a content check.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Navigator.Barcode
{
    public interface IBarcodeInfo
    {
        BarcodeType BarcodeType { get; }
        string DefaultValue { get; }

        bool CheckValue(string text, IBarcodeSettings settings);
    }
}
