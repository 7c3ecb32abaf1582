/*
 * Holds the settings of a one-dimensional barcode component: module size and whether the checksum
 * and text are shown, on top of the shared barcode fields.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudBarcode1DSettings : CloudBarcodeSettings, Abstract.ICloudBarcode1DSettings
    {
        public int ModuleSize { get; set; }

        public bool DoNotRenderChecksum { get; set; }

        public bool ShowChecksum { get; set; }

        public bool ShowText { get; set; }    

        public override SettingsType Type => SettingsType.Barcode;
    }
}
