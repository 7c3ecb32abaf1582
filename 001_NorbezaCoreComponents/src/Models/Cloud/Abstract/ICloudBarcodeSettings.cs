/*
 * Members shared by every cloud barcode kind: inverted colours, width, height, symbology and
 * auto-size. Here InvertColors is a plain bool, while IBarcodeSettings holds it as bool?.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudBarcodeSettings : ICloudComponentDataSourceSettings
    {
        bool InvertColors { get; set; }
        int BarcodeWidth { get; set; }
        int BarcodeHeight { get; set; }
        BarcodeType CodeType { get; set; }
        bool AutoSize { get; set; }   
    }
}
