/*
 * Settings for a PDF417 barcode: column and row counts, error correction level, encoding flags and
 * dot size beside the shared barcode fields. It reports the same 2D barcode view model type as
 * DataMatrixSettings. Clone follows the same pattern: set Id, then copy this class's fields after
 * the barcode and grid ones.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class Pdf417Settings : BarcodeSettings, IPdf417Settings
    {
        private int _barcodeColumns;
        private int _barcodeRows;
        /// <summary>
        /// Stored as any int; no range check is made here or in the copy.
        /// </summary>
        private int _errorCorrectionLevel;
        private bool _disableEci;
        /// <summary>
        /// UseUtf8 and DisableEci are independent flags; nothing here ties one to the other.
        /// </summary>
        private bool _useUtf8;
        private int _dotSize;

        [JsonIgnore]
        public override Type ViewModelType
        {
            get { return typeof (IBarcode2DViewModel); }
        }

        public override object Clone()
        {
            Pdf417Settings settings = new Pdf417Settings
            {
                Id = Id
            };
            CopySettingsTo(settings);
            return settings;
        }

        public void CopySettingsTo(IPdf417Settings target)
        {
            // The base call copies the barcode fields, including a cloned data source, and the
            // grid fields, before the six PDF417 values.
            base.CopySettingsTo(target);

            target.BarcodeColumns = BarcodeColumns;
            target.BarcodeRows = BarcodeRows;
            target.ErrorCorrectionLevel = ErrorCorrectionLevel;
            target.DisableEci = DisableEci;
            target.UseUtf8 = UseUtf8;
            target.DotSize = DotSize;
        }

        public int BarcodeColumns
        {
            get { return _barcodeColumns; }
            set { _barcodeColumns = value; }
        }

        public int BarcodeRows
        {
            get { return _barcodeRows; }
            set { _barcodeRows = value; }
        }

        public int ErrorCorrectionLevel
        {
            get { return _errorCorrectionLevel; }
            set { _errorCorrectionLevel = value; }
        }

        public bool DisableEci
        {
            get { return _disableEci; }
            set { _disableEci = value; }
        }

        public bool UseUtf8
        {
            get { return _useUtf8; }
            set {  _useUtf8 = value; }
        }

        public int DotSize
        {
            get { return _dotSize; }
            set { _dotSize = value; }
        }
    }
}
