/*
 * Backs a horizontal grid splitter by turning a vertical drag into a percentage of the grid's
 * height. It reports that percentage through OnMoveAction together with the index of the last row
 * the splitter spans.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class LayoutGridHorizontalSplitterViewModel: NotificationObject, ILayoutGridSplitterViewModel
    {
        public int Row { get; set; }
        public int RowSpan { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; }
        public bool IsLocked { get; set; }
        public Action<int,double> OnMoveAction { get; set; }

        public void OnMove(object sender, DragDeltaEventArgs e)
        {
            // The splitter's Tag must hold the grid height as a boxed double; any other Tag makes
            // this cast throw.
            var gridMaxHeight = (double)((GridSplitter) sender).Tag;
            
            // For example, a drag of 30 on a 600-high grid gives 5.0, and upward drags give
            // negative values.
            var percentage = (e.VerticalChange / gridMaxHeight) * 100.0;
            // A splitter at Row 2 with RowSpan 3 reports row 4. OnMoveAction must be set, or
            // Invoke throws a NullReferenceException.
            OnMoveAction.Invoke(Row + RowSpan-1, percentage);
        }

        public LayoutGridHorizontalSplitterViewModel(int row, int column, int rowSpan, int columnSpan, Action<int, double> onMoveAction)
        {
            Row = row;
            RowSpan = rowSpan;
            Column = column;
            ColumnSpan = columnSpan;
            OnMoveAction = onMoveAction;
        }
    }
}
