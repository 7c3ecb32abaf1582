using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Calculates how a component with different sizes fills available place
    /// </summary>
    public interface IComponentAutoSizeCalculator
    {
        /// <summary>
        /// Decide if setting is supported by this calculator
        /// </summary>
        /// <param name="settings">Setting to compare</param>
        /// <returns>bool</returns>
        bool IsSupported(IGridComponentSettings settings);

        /// <summary>
        /// Calculates wRatio how much space is needed to scale
        /// </summary>
        /// <param name="cellDimension">Dimension of the cell</param>
        /// <param name="width">Width of component</param>
        /// <param name="height">Height of component</param>
        /// <param name="orientation">Orientation of component</param>
        /// <returns>wRatio of width by wich is required to scale</returns>
        double CalculateRatio(ICellDimension cellDimension, double width, double height, Orientation orientation);
    }
}
