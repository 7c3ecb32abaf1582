/*
 * Converts a drag of a horizontal grid splitter into a percentage change for one row boundary. The
 * sender's Tag must hold the parent's size as a boxed double. The vertical drag distance is
 * expressed as a percentage of that size. It is passed to OnMoveAction with the index of the last
 * row the splitter covers. Position, span and IsLocked are plain stored values that raise no
 * change notification.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel
{
    using System;
    using Prism.Mvvm;
    using Ralsalor.Core.ViewModels;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public class LayoutGridHorizontalSplitterViewModel : BindableBase, ILayoutGridSplitterViewModel, ILayoutGridCellViewModel
    {
        private int row;

        private int rowSpan;

        private int column;

        private int columnSpan;

        private bool isLocked;

        public int Row
        {
            get => this.row;

            set => this.row = value;
        }

        public int RowSpan
        {
            get => this.rowSpan;

            set => this.rowSpan = value;
        }

        public int Column
        {
            get => this.column;

            set => this.column = value;
        }

        public int ColumnSpan
        {
            get => this.columnSpan;

            set => this.columnSpan = value;
        }

        public bool IsLocked
        {
            get => this.isLocked;

            set => this.isLocked = value;
        }

        private Action<int, double> onMoveAction;

        public Action<int, double> OnMoveAction
        {
            get => this.onMoveAction;

            set => this.onMoveAction = value;
        }

        public void OnMove(object sender, DragDeltaEventArgs e)
        {
            // Both casts throw if the sender is not a GridSplitter or its Tag is not a boxed
            // double.
            var sp = (GridSplitter)sender;
            var parentSize = (double)sp.Tag;
            // Example: a VerticalChange of 30 in a parent of 600 gives 30 / 600 * 100 = 5 percent.
            // A parent size of zero yields infinity or NaN.
            var newSize = e.VerticalChange / parentSize * 100d;

            // Example: Row 2 with RowSpan 3 reports index 4. OnMoveAction is invoked without a
            // null check, so it must be set.
            this.OnMoveAction.Invoke(this.Row + this.RowSpan - 1, newSize);
        }

        public LayoutGridHorizontalSplitterViewModel(
            int row,
            int column,
            int rowSpan,
            int columnSpan,
            Action<int, double> onMoveAction)
        {
            this.Row = row;
            this.RowSpan = rowSpan;
            this.Column = column;
            this.ColumnSpan = columnSpan;
            this.OnMoveAction = onMoveAction;
        }
    }
}
