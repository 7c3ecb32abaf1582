using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// A component placed in a cell of the marker grid.
    /// </summary>
    public interface IGridComponentViewModel : IComponentViewModel
    {
        bool IsFocused { get; set; }

        /// <summary>
        /// True when the printer does not show this cell.
        /// </summary>
        bool IsHidden { get; }

        int RotateAngle { get; set; }
    }
}
