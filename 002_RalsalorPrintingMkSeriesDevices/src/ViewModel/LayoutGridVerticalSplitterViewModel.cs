/*
 * Backs a vertical grid splitter by turning a horizontal drag into a percentage of the grid's
 * width. It reports that percentage through OnMoveAction together with the index of the last
 * column the splitter spans.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class LayoutGridVerticalSplitterViewModel : NotificationObject, ILayoutGridSplitterViewModel
    {
        public int Row { get; set; }
        public int RowSpan { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; }
        public bool IsLocked { get; set; }
        public Action<int, double> OnMoveAction { get; set; }

        public void OnMove(object sender, DragDeltaEventArgs e)
        {
            // The splitter's Tag must hold the grid width as a boxed double; any other Tag makes
            // this cast throw.
            var gridMaxWidth = (double)((GridSplitter)sender).Tag;

            // For example, a drag of -40 on an 800-wide grid gives -5.0, which shrinks toward the
            // left.
            var percentage = (e.HorizontalChange / gridMaxWidth) * 100.0;
            // A splitter at Column 1 with ColumnSpan 2 reports column 2. OnMoveAction must be set,
            // or Invoke throws a NullReferenceException.
            OnMoveAction.Invoke(Column + ColumnSpan - 1, percentage);
        }

        public LayoutGridVerticalSplitterViewModel(int row, int column, int rowSpan, int columnSpan, Action<int, double> onMoveAction)
        {
            Row = row;
            RowSpan = rowSpan;
            Column = column;
            ColumnSpan = columnSpan;
            OnMoveAction = onMoveAction;

        }
    }
}
