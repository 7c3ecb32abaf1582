using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Entry point for filling a cell with an image, a barcode or a sequence.
    /// </summary>
    public interface ICellTypeLoaderService
    {
        /// <summary>
        /// Returns the image bytes paired with their resulting size, bounded by maxWidth and
        /// maxHeight.
        /// </summary>
        KeyValuePair<byte[], Size> LoadImageFromFile(
            int maxWidth,
            int maxHeight,
            Orientation orientation);

        /// <summary>
        /// Has the same signature as IBarcodeLoaderService.SetBarcodeParameters.
        /// </summary>
        void LoadBarcodeParameters(
            IList<IComponentSettings> componentSettings,
            decimal mediaHeight,
            Size maxSizes,
            Orientation orientation,
            GridPosition gridPosition,
            IBarcodeSettings currentSettings);

        /// <summary>
        /// Has the same signature as IVariableSequenceComposerService.SetSequence.
        /// </summary>
        void LoadSequence(
            IMarkerListWithSettings markerListWithSettings,
            IList<IComponentSettings> components,
            ILayoutGridButtonViewModel selectedCell,
            decimal mediaHeight,
            int area,
            IVariableSequenceSettings settings);
    }
}
