/*
 * Computes the width, height and location of a text box component's edit area within a cell for a
 * given orientation.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface ITextBoxComponentEditAreaCalculator
    {
        int CalculateEditAreaWidth(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation);
        int CalculateEditAreaHeight(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation);
        ItemLocation CalculateTextLocation(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation);
    }
}
