using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Services
{
    /// <summary>
    /// Entry point for filling a cell with an image or a barcode.
    /// </summary>
    public interface ICellTypeLoaderService
    {
        /// <summary>
        /// Returns the image bounded by maxWidth and maxHeight; the printer id selects
        /// printer-specific settings.
        /// </summary>
        ImageDescription LoadImageFromFile(int maxWidth, int maxHeight, Orientation orientation, int printerId, IImageSettings currentSettings);

        /// <summary>
        /// Has the same signature as IBarcodeLoaderService.SetBarcodeParameters.
        /// </summary>
        void LoadBarcodeParameters(
            IList<IComponentSettings> componentSettings,
            decimal mediaHeight,
            System.Drawing.Size maxSizes,
            Orientation orientation,
            GridPosition gridPosition,
            IBarcodeSettings currentSettings);
    }
}
