/*
 * A lockable layout grid splitter; OnMove receives drag deltas, and OnMoveAction takes an int and
 * a double.
 */
using System;
using System.Windows.Controls.Primitives;

namespace Ralsalor.Core.ViewModels
{
    public interface ILayoutGridSplitterViewModel : ILayoutGridCellViewModel
    {
        bool IsLocked { get; set; }

        Action<int, double> OnMoveAction { get; set; }

        void OnMove(object sender, DragDeltaEventArgs e);
    }
}
