/*
 * Abstract base for barcode cells, holding the symbology, size, colour inversion and data source
 * that the concrete barcode settings share. Subclasses call its CopySettingsTo from their own copy
 * routine, which first copies the grid fields and then these.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public abstract class BarcodeSettings : GridComponentSettings, IBarcodeSettings
    {
        public BarcodeType CodeType { get; set; }

        public bool AutoSize { get; set; }

        public bool? InvertColors { get; set; }

        public int BarcodeWidth { get; set; }

        public int BarcodeHeight { get; set; }

        /// <summary>
        /// Starts as a fresh text data source, so a new barcode has a source object unless null is
        /// assigned later.
        /// </summary>
        public IComponentDataSource DataSource { get; set; } = new ComponentTextDataSource();

        protected void CopySettingsTo(IBarcodeSettings target)
        {
            base.CopySettingsTo(target);
            target.CodeType = CodeType;
            target.BarcodeWidth = BarcodeWidth;
            target.BarcodeHeight = BarcodeHeight;
            target.InvertColors = InvertColors;
            target.AutoSize = AutoSize;
            // The source is cloned rather than shared, so editing the copy's data leaves this one
            // alone; a null source stays null.
            target.DataSource = (IComponentDataSource)DataSource?.Clone();
        }
    }
}
