/*
 * Shared layout helpers for text box pre-refresh services: they decide whether a placed text box
 * overflows its cell and recompute its edit area through the injected calculator. Both overflow
 * checks swap cell width and height when the rotation is not a multiple of 180 degrees. Hidden
 * components never count as overflowing. The navigator resolution, the font width scale map and
 * the red overflow colour are provided for subclasses.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using FontWidth = Norbeza.Core.Components.Enums.FontWidth;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public abstract class TextBoxComponentPreRefreshServiceBase
    {
        private readonly IEditComponentEditAreaCalculator _editComponentEditAreaCalculator;
        protected const int ImageExpandFactor = 1;
        protected const string TooLongTextColor = "Red";

        internal readonly IResolution Resolution = Resolutions.Instance.Navigator;
        protected readonly IDictionary<FontWidth, decimal> FontScaleMap =
            new Dictionary<FontWidth, decimal> { { FontWidth.Standard, 1M }, { FontWidth.SemiNarrow, 0.75M }, { FontWidth.Narrow, 0.5M } };

        protected TextBoxComponentPreRefreshServiceBase(IEditComponentEditAreaCalculator editComponentEditAreaCalculator)
        {
            _editComponentEditAreaCalculator = editComponentEditAreaCalculator;
        }

        protected bool IsTooLongText(ITextBoxComponentViewModel textBoxComponent,
            ICellDimension cellDimension)
        {
            // Horizontal extent is the drawn width times the font width scale. A width of 200 at
            // SemiNarrow (0.75) gives 150, which is compared with the cell width, or with the cell
            // height at 90 or 270 degrees.
            decimal length = textBoxComponent.Width * textBoxComponent.FontScaleX;
            if (textBoxComponent.RotateAngle % 180 != 0)
                return !textBoxComponent.IsHidden && length > cellDimension.Height;

            return !textBoxComponent.IsHidden && length > cellDimension.Width;
        }

        protected static bool IsTooHighText(IGridComponentViewModel textBoxComponent,
            ICellDimension cellDimension)
        {
            // Height is compared without the font width scale.
            int height = textBoxComponent.Height;
            if (textBoxComponent.RotateAngle % 180 != 0)
                return !textBoxComponent.IsHidden && height > cellDimension.Width;

            return !textBoxComponent.IsHidden && height > cellDimension.Height;
        }

        /// <summary>
        /// The location is calculated after EditWidth and EditHeight are set, and the
        /// ImageExpandFactor growth is added only afterwards, so the location calculation sees the
        /// unexpanded size.
        /// </summary>
        protected void UpdateComponentEditArea(IComponentViewModel component, Orientation textOrientation,
            ICellDimension cellDimension, decimal scale)
        {
            component.EditWidth =
                _editComponentEditAreaCalculator.CalculateEditAreaWidth(cellDimension, component, textOrientation, scale);
            component.EditHeight =
                _editComponentEditAreaCalculator.CalculateEditAreaHeight(cellDimension, component, textOrientation,
                    scale);
            var location = _editComponentEditAreaCalculator.CalculateComponentLocation(cellDimension,
                component, textOrientation, scale);
            component.EditLeft = location.ItemLeftPx;
            component.EditTop = location.ItemTopPx;
            component.EditWidth += ImageExpandFactor;
            component.EditHeight += ImageExpandFactor;
        }
    }
}
