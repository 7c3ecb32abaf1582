/*
 * Contract for the size arithmetic of marker text and frames: it gives text area sizes, border
 * sizes for a printable area, and text box sizes with positions.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public interface ISizesCalculator
    {
        AreaSize CalculateTextArea(ITextViewModel textModel, ITextBoxSettings textBoxSettings);

        /// <summary>
        /// The auto variant takes only the marker height, while CalculateBorderDimensionsFor below
        /// also takes the width.
        /// </summary>
        BorderSize CalculateAutoBorderDimensionsFor(AreaSize markerPrintableArea,
            int markerHeight, IFrameSettings settings);

        /// <summary>
        /// The edit and show variants take the same parameters; index picks one text box among
        /// several.
        /// </summary>
        AreaSizeAndPosition CalculateEditTextBoxArea(ITextBoxSettings textBoxSettings,
            ITextViewModel textModel, int index, int markerHeight, int markerWidth, IFrameComponentViewModel frameViewModel);

        AreaSizeAndPosition CalculateShowTextBoxArea(ITextBoxSettings textBoxSettings,
            ITextViewModel textModel, int index, int markerHeight, int markerWidth, IFrameComponentViewModel frameViewModel);

        BorderSize CalculateBorderDimensionsFor(AreaSize markerPrintableArea,
            int markerHeight, int markerWidth, IFrameSettings settings);
    }
}
