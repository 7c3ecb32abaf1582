/*
 * PDF417 barcode settings that add column and row counts, error correction level, ECI and UTF-8
 * switches and dot size to the shared barcode fields. Clone keeps the Id and fills the new object
 * through CopySettingsTo, which runs the base barcode copy first and then these six values.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class Pdf417Settings : BarcodeSettings, IPdf417Settings
    {
        public override object Clone()
        {
            var res = new Pdf417Settings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(IPdf417Settings target)
        {
            base.CopySettingsTo(target);
            target.BarcodeColumns = BarcodeColumns;
            target.BarcodeRows = BarcodeRows;
            target.ErrorCorrectionLevel = ErrorCorrectionLevel;
            target.DisableEci = DisableEci;
            target.UseUtf8 = UseUtf8;
            target.DotSize = DotSize;
        }

        public int BarcodeColumns { get; set; }

        public int BarcodeRows { get; set; }

        public int ErrorCorrectionLevel { get; set; }

        public bool DisableEci { get; set; }

        public bool UseUtf8 { get; set; }

        public int DotSize { get; set; }
    }
}
