/*
 * Sets out the common contract for barcode editor view models. It covers the selectable barcode
 * types, sizes in millimetres with minimum and maximum bounds, matching integer sizes, and a
 * preview image. It also provides validation with an error message and a confirm step.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Defines properties and methods for functionalities relative to barcode editors view models.
    /// </summary>
    public interface IBarcodeTypeViewModel
    {
        IList<BarcodeItemViewModel> BarcodeTypes { get; }

        decimal MinWidthMm { get; }

        decimal MinHeightMm { get; }

        decimal WidthMm { get; set; }

        decimal HeightMm { get; set; }

        decimal MaxWidthMm { get; }

        decimal MaxHeightMm { get; }

        int Width { get; }

        int Height { get; }

        int MaxWidth { get; }

        int MaxHeight { get; }

        BitmapImage Image { get; }

        IBarcodeSettings CreatePreviewSettings();

        /// <summary>
        /// Targets one cell by row, column and area within the given component settings, with the
        /// media height and a barcode id.
        /// </summary>
        void ConfirmBarcode(
            IList<IComponentSettings> componentSettings,
            decimal mediaHeight,
            int rowIndex,
            int colIndex,
            int area,
            int barcodeId);

        void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm);

        bool Validate();

        string ErrorMessage { get; set; }
    }
}
