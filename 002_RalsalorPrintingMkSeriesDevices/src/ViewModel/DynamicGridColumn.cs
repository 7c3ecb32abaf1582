namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System;
    using System.Linq.Expressions;
    using Microsoft.Practices.Prism.ViewModel;
    using Ralsalor.Core.ViewModels;

    /// <summary>
    /// Represents one column of SingleMarkerDialog ViewModel
    /// </summary>
    public class DynamicGridColumn : NotificationObject, IDynamicGridColumn
    {
        private readonly Action<int, decimal> _sizeManuallyChangedAction;
        private bool _isActivated;
        private bool _canRemove;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnNumber">Column number in the grid</param>
        /// <param name="width">Column width in 1/12mm</param>
        /// <param name="percentageWidth">Column width in percentage of entire cell width</param>
        /// <param name="sizeManuallyChangedAction">Action to invoke when column size is manually changed</param>
        public DynamicGridColumn(int columnNumber, int width, decimal percentageWidth, Action<int, decimal> sizeManuallyChangedAction)
        {
            _sizeManuallyChangedAction = sizeManuallyChangedAction;
            ColumnNumber = columnNumber;
            Width = width;
            PercentageWidth = percentageWidth;
        }

        /// <summary>
        /// Flag specyfing whether column is activated in the UI. When changed, UI changes colour.
        /// </summary>
        public bool IsActivated
        {
            get
            {
                return _isActivated;
            }
            set
            {
                if (value == _isActivated)
                {
                    return;
                }
                _isActivated = value;
                RaisePropertyChanged(() => IsActivated);
            }
        }

        /// <summary>
        /// Column number in the grid
        /// </summary>
        public int ColumnNumber { get; set; }

        /// <summary>
        /// Column width in 1/12 mm
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Column width in mm
        /// </summary>
        public decimal WidthMm
        {
            get
            {
                // Rounded to 0.1 mm for display: a Width of 125 shows as 10.4 mm.
                return Math.Round(Width / 12.0M, 1);
            }
            set
            {
                // Comparing against the rounded value means an edit that only matches the
                // displayed number is ignored.
                if (WidthMm == value || WidthMm == 0)
                {
                    return;
                }

                // The column is not resized directly; the owner receives the percentage change and
                // resizes the whole grid.
                decimal ratio = value / WidthMm;
                // The edit is scaled onto the percentage: going from 10 mm to 15 mm at 20 percent
                // gives a ratio of 1.5 and a change of +10.
                decimal changeBy = PercentageWidth * ratio - PercentageWidth;
                _sizeManuallyChangedAction(ColumnNumber, changeBy);
            }
        }

        /// <summary>
        /// Width of the column in percentage of entire cell width
        /// </summary>
        public decimal PercentageWidth { get; set; }

        /// <summary>
        /// Flag indicating whether the column can be removed/could be set to zero width
        /// </summary>
        public bool CanRemove
        {
            get { return _canRemove; }
            set
            {
                // Notification is raised even when the value is unchanged.
                _canRemove = value;
                RaisePropertyChanged(() => CanRemove);
            }
        }
    }
}
