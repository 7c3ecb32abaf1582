/*
 * Ralsalor barcode settings, as in the cloud model except that InvertColors is bool? and so may be
 * null.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IBarcodeSettings : IComponentDataSourceSettings
    {
        bool? InvertColors { get; set; }
        int BarcodeWidth { get; set; }
        int BarcodeHeight { get; set; }
        BarcodeType CodeType { get; set; }
        bool AutoSize { get; set; }
    }
}
