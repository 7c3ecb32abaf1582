/*
 * Sizing and placement logic for barcode components inside a grid cell, meant for subclasses that
 * supply RecalculateSize. InitCellDimension is the main path. When auto-size is on, it asks the
 * subclass for a size and lets the subclass copy that result into the settings through
 * UpdateAutoSizeSettings. It then places the component with the resulting width and height through
 * the size calculator facade. UpdateComponentEditArea fills the separate edit rectangle the same
 * way, and the remaining methods are checks against the cell or the settings.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public abstract class BarcodeComponentPreRefreshServiceBase
    {
        private readonly IBarcodeSizeCalculatorFacade _barcodeSizeCalculatorFacade;
        /// <summary>
        /// Called only when auto-size is on; its width and height replace the caller's content
        /// width and height.
        /// </summary>
        protected abstract IBarcodeSize RecalculateSize(IBarcodeSettings barcodeSettings, ICellDimension cellDimension, int contentWidth, int contentHeight);

        protected BarcodeComponentPreRefreshServiceBase(IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade)
        {
            _barcodeSizeCalculatorFacade = barcodeSizeCalculatorFacade;
        }

        /// <summary>
        /// A rotation that is a multiple of 180 keeps the axes, so width is compared with cell
        /// width; any other angle, such as 90, compares it with cell height. For width 120 in a 100
        /// by 150 cell, 0 degrees exceeds and 90 degrees does not. A hidden component never counts
        /// as exceeding.
        /// </summary>
        protected bool IsExceedingWidth(IGridComponentViewModel barcodeComponent, ICellDimension cellDimension)
        {
            var componentWidth = barcodeComponent.Width;
            return
                barcodeComponent.RotateAngle % 180 == 0
                    ? !barcodeComponent.IsHidden && componentWidth > cellDimension.Width
                    : !barcodeComponent.IsHidden && componentWidth > cellDimension.Height;
        }

        /// <summary>
        /// Same rule for height, which is compared with cell width when the rotation is not a
        /// multiple of 180.
        /// </summary>
        protected static bool IsExceedingHeight(IGridComponentViewModel barcodeComponent, ICellDimension cellDimension)
        {
            var componentHeight = barcodeComponent.Height;
            return
                barcodeComponent.RotateAngle % 180 == 0
                    ? (!barcodeComponent.IsHidden && componentHeight > cellDimension.Height)
                    : !barcodeComponent.IsHidden && componentHeight > cellDimension.Width;
        }

        /// <summary>
        /// Does nothing by default; an override can copy computed size details into the settings
        /// before the size is applied.
        /// </summary>
        protected virtual void UpdateAutoSizeSettings(IBarcodeSettings barcodeSettings, IBarcodeSize barcodeSize)
        {
        }

        protected void InitCellDimension(IComponentViewModel component, ICellDimension cellDimension, IBarcodeSettings barcodeSettings, int contentWidth, int contentHeight)
        {
            if (barcodeSettings.AutoSize)
            {
                var barcodeSize = RecalculateSize(
                    barcodeSettings: barcodeSettings,
                    cellDimension: cellDimension,
                    contentWidth: contentWidth,
                    contentHeight: contentHeight);

                UpdateAutoSizeSettings(
                    barcodeSettings: barcodeSettings,
                    barcodeSize: barcodeSize);

                // Overwriting the parameters here makes the location below use the recalculated
                // size instead of the caller's values.
                contentWidth = barcodeSize.Width;
                contentHeight = barcodeSize.Height;
            }

            // The facade takes height before width, the reverse of this method's own parameter
            // order.
            var location = _barcodeSizeCalculatorFacade.CalculateComponentLocation(cellDimension, contentHeight, contentWidth, barcodeSettings, barcodeSettings.Orientation);

            component.Height = contentHeight;
            component.Width = contentWidth;
            component.Left = location.ItemLeftPx;
            component.Top = location.ItemTopPx;
        }

        protected void UpdateComponentEditArea(IComponentViewModel component, Orientation orientation, ICellDimension cellDimension)
        {
            // Width and height are stored on the component before the edit location is computed
            // from that same component.
            component.EditWidth = _barcodeSizeCalculatorFacade.CalculateEditAreaWidth(cellDimension, component, orientation);
            component.EditHeight = _barcodeSizeCalculatorFacade.CalculateEditAreaHeight(cellDimension, component, orientation);
            var editLocation = _barcodeSizeCalculatorFacade.CalculateComponentEditLocation(cellDimension, component, orientation);
            component.EditLeft = editLocation.ItemLeftPx;
            component.EditTop = editLocation.ItemTopPx;
        }

        /// <summary>
        /// True only for Horizontal and HorizontalMirrored; every other orientation returns false.
        /// </summary>
        protected bool IsHorizontal(IGridComponentSettings settings)
        {
            return
                settings.Orientation == Orientation.Horizontal
                || settings.Orientation == Orientation.HorizontalMirrored;
        }
    }
}
