/*
 * Base for barcode component settings, adding a code type, a size and a data source to the grid
 * fields. The constructor fixes the minimal version at 2.17 and gives each new instance a text
 * data source. Subclasses call CopySettingsTo from their own copy methods.
 */
using System;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public abstract class BarcodeSettings : GridComponentSettings, IBarcodeSettings
    {
        private readonly Version _minimalValidVersion;

        public override Version MinimalValidVersion
        {
            get { return _minimalValidVersion; }
        }

        private BarcodeType _codeType;
        public BarcodeType CodeType
        {
            get { return _codeType; }
            set { _codeType = value; }
        }

        private int _barcodeWidth;
        public int BarcodeWidth
        {
            get { return _barcodeWidth; }
            set { _barcodeWidth = value; }
        }

        private int _barcodeHeight;
        public int BarcodeHeight
        {
            get { return _barcodeHeight; }
            set { _barcodeHeight = value; }
        }

        protected BarcodeSettings()
        {
            _minimalValidVersion = new Version(2,17);
            DataSource = new ComponentTextDataSource();
        }

        protected void CopySettingsTo(IBarcodeSettings target)
        {
            base.CopySettingsTo(target);
            target.CodeType = CodeType;
            target.BarcodeWidth = BarcodeWidth;
            target.BarcodeHeight = BarcodeHeight;
            // The data source is cloned, not shared, so editing the copy's source leaves this one
            // untouched. A null source stays null on the target through the ?. operator.
            target.DataSource = (IComponentDataSource)DataSource?.Clone();
        }

        private IComponentDataSource _dataSource;

        public IComponentDataSource DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }
    }
}
