/*
 * Holds the barcode fields shared by the 1D, Data Matrix, PDF417 and QR settings classes. It stays
 * abstract, so each of those subclasses must supply its own Type.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudBarcodeSettings : CloudComponentDataSourceSettings, Abstract.ICloudBarcodeSettings
    {
        public bool InvertColors { get; set; }
        public int BarcodeWidth { get; set; }
        public int BarcodeHeight { get; set; }
        public BarcodeType CodeType { get; set; }
        public bool AutoSize { get; set; }
    }
}
