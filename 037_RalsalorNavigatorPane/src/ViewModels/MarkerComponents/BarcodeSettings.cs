/*
 * Shared settings for every barcode kind: code type, width, height and a data source that starts
 * as a text source. Derived classes call CopySettingsTo from their own copy methods, so the grid
 * settings, these fields and then their own fields reach the clone in that order.
 */
using Ralsalor.Core.MarkerComponents;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public abstract class BarcodeSettings : GridComponentSettings, IBarcodeSettings
    {
        /// <summary>
        /// Minimum version for barcodes unless a subclass raises it, as the one-dimensional
        /// settings do.
        /// </summary>
        private readonly Version _minimalValidVersion = new Version(2, 17);
        private BarcodeType _codeType;
        private int _barcodeWidth;
        private int _barcodeHeight;
        private IComponentDataSource _dataSource;

        public override Version MinimalValidVersion => _minimalValidVersion;

        public BarcodeType CodeType { get => _codeType; set => _codeType = value; }
        public int BarcodeWidth { get => _barcodeWidth; set => _barcodeWidth = value; }
        public int BarcodeHeight { get => _barcodeHeight; set => _barcodeHeight = value; }

        protected BarcodeSettings()
        {
            DataSource = new ComponentTextDataSource();
        }

        protected void CopySettingsTo(IBarcodeSettings target)
        {
            base.CopySettingsTo(target);
            target.CodeType = CodeType;
            target.BarcodeWidth = BarcodeWidth;
            target.BarcodeHeight = BarcodeHeight;
            // The data source is cloned so the copy does not share it with the original. A null
            // source stays null, while a source that is not ICloneable throws
            // InvalidCastException.
            target.DataSource = (IComponentDataSource)((ICloneable)DataSource)?.Clone();
        }
        public IComponentDataSource DataSource { get => _dataSource; set => _dataSource = value; }

    }
}
