using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.GridReliant.Services
{
    /// <summary>
    /// Sizes and places a component's edit area inside its grid cell.
    /// </summary>
    public interface IEditComponentEditAreaCalculator
    {
        /// <summary>
        /// Width of the edit area in view units, the component width capped by the cell and
        /// divided by scale.
        /// </summary>
        int CalculateEditAreaWidth(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale);
        /// <summary>
        /// Height of the edit area in view units.
        /// </summary>
        int CalculateEditAreaHeight(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale);
        /// <summary>
        /// Offset of the edit area inside the cell.
        /// </summary>
        ItemLocation CalculateComponentLocation(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale);
    }
}
