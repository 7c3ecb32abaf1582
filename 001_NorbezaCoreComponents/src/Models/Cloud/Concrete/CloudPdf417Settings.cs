/*
 * PDF417 barcode settings: column and row counts, an integer error correction level, ECI and UTF-8
 * switches, and dot size, reported as SettingsType.BarcodePdf417.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudPdf417Settings : CloudBarcodeSettings, Abstract.ICloudPdf417Settings
    {
        public int BarcodeColumns { get; set; }
        public int BarcodeRows { get; set; }
        public int ErrorCorrectionLevel { get; set; }
        public bool DisableEci { get; set; }
        public bool UseUtf8 { get; set; }
        public int DotSize { get; set; }
        public override SettingsType Type => SettingsType.BarcodePdf417;
    }
}
