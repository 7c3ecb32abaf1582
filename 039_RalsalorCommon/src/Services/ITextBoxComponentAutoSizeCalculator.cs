/*
 * Extends the component auto-size contract with a font size recalculation from text box settings,
 * text model, font style, cell dimension and an auto-size marker flag.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface ITextBoxComponentAutoSizeCalculator : IComponentAutoSizeCalculator
    {
        decimal RecalculateFontSize(ITextBoxSettings settings, ITextModelBase textModel, IFontStyle fontStyle, ICellDimension cellDimension, bool isAutoSizeMarker);
    }
}
