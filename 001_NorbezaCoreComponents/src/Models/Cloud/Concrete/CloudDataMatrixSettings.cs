/*
 * Data Matrix barcode settings: dot size and the symbol's row and column version, reported as
 * SettingsType.BarcodeDataMatrix on top of the shared barcode fields.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudDataMatrixSettings : CloudBarcodeSettings, Abstract.ICloudDataMatrixSettings
    {
        public int DotSize { get; set; }
        public int VersionRow { get; set; }
        public int VersionColumn { get; set; }

        public override SettingsType Type => SettingsType.BarcodeDataMatrix;
    }
}
