/*
 * Initializes a barcode editing dialog with the component settings, media height, maximum size,
 * orientation, grid position and current barcode settings.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public interface IEditBarcodeDialogViewModel
    {
        void Init(IList<IComponentSettings> componentSettings, 
            decimal mediaHeight, 
            Size maxSizes, 
            Orientation orientation, 
            GridPosition gridPosition, 
            IBarcodeSettings currentSettings);
    }
}
