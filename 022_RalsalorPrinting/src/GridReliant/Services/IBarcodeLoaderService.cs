/*
 * Sets barcode parameters for a grid cell from component settings, media height, maximum size,
 * orientation, grid position and current settings, in the same order as
 * IEditBarcodeDialogViewModel.Init.
 */
using System.Collections.Generic;
using System.Drawing;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IBarcodeLoaderService
    {
        void SetBarcodeParameters(
            IList<IComponentSettings> componentSettings,
            decimal mediaHeight, 
            Size maxSizes, 
            Orientation orientation,
            GridPosition gridPosition,
            IBarcodeSettings currentSettings);
    }
}
