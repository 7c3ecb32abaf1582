/*
 * PDF417 barcode settings: the shared barcode fields plus column and row counts, an error
 * correction level, ECI and UTF-8 switches, and a dot size. Clone keeps the Id, runs the base
 * barcode copy, then copies these six fields. Like Data Matrix, it is shown through the
 * two-dimensional barcode view model.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Newtonsoft.Json;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class Pdf417Settings : BarcodeSettings, IPdf417Settings
    {
        private int _barcodeColumns;
        private int _barcodeRows;
        private int _errorCorrectionLevel;
        private bool _disableEci;
        private bool _useUtf8;
        private int _dotSize;

        [JsonIgnore]
        public override Type ViewModelType => typeof(IBarcode2DViewModel);

        public override object Clone()
        {
            var clone = new Pdf417Settings
            {
                Id = Id
            };
            CopySettingsTo(clone);
            return clone;
        }

        public void CopySettingsTo(IPdf417Settings target)
        {
            // The base copy runs first, so grid and barcode fields, including the cloned data
            // source, are set before the PDF417 fields.
            base.CopySettingsTo(target);
            target.BarcodeColumns = BarcodeColumns;
            target.BarcodeRows = BarcodeRows;
            target.ErrorCorrectionLevel = ErrorCorrectionLevel;
            target.DisableEci = DisableEci;
            target.UseUtf8 = UseUtf8;
            target.DotSize = DotSize;
        }

        public int BarcodeColumns { get => _barcodeColumns; set => _barcodeColumns = value; }

        public int BarcodeRows { get => _barcodeRows; set => _barcodeRows = value; }

        /// <summary>
        /// Stored as given; nothing here checks the level, the row count or the column count
        /// against a range.
        /// </summary>
        public int ErrorCorrectionLevel { get => _errorCorrectionLevel; set => _errorCorrectionLevel = value; }

        public bool DisableEci { get => _disableEci; set => _disableEci = value; }

        public bool UseUtf8 { get => _useUtf8; set => _useUtf8 = value; }
        public int DotSize { get => _dotSize; set => _dotSize = value; }
    }
}
