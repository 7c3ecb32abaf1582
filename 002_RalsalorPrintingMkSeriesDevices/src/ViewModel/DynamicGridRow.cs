namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System;
    using System.Linq.Expressions;
    using Microsoft.Practices.Prism.ViewModel;
    using Ralsalor.Core.ViewModels;

    /// <summary>
    /// Row of SingleMarkerDialog dynamic grid
    /// </summary>
    public class DynamicGridRow : NotificationObject, IDynamicGridRow
    {
        private readonly Action<int, decimal> _sizeManuallyChangedAction;
        private bool _isActivated;
        private bool _canRemove;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rowNumber">Row number in the grid</param>
        /// <param name="height">Row height in 1/12mm</param>
        /// <param name="percentageHeight">Row height in percentage of entire cell height</param>
        /// <param name="sizeManuallyChangedAction">Action to invoke when row size is manually changed</param>
        public DynamicGridRow(int rowNumber, int height, decimal percentageHeight, Action<int, decimal> sizeManuallyChangedAction)
        {
            _sizeManuallyChangedAction = sizeManuallyChangedAction;
            RowNumber = rowNumber;
            Height = height;
            PercentageHeight = percentageHeight;
        }

        /// <summary>
        /// Flag specyfing whether row is activated in the UI. (When changed, UI changes colour)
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
        /// Row number in the grid
        /// </summary>
        public int RowNumber { get; set; }

        /// <summary>
        /// Row height in 1/12 mm
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Row height in mm
        /// </summary>
        public decimal HeightMm
        {
            get
            {
                // Rounded to 0.1 mm for display; a Height of 50 shows as 4.2 mm.
                return Math.Round(Height / 12.0M, 1);
            }
            set
            {
                // The early return compares against the rounded display value, not the exact
                // height.
                if (HeightMm == value || HeightMm == 0)
                {
                    return;
                }

                // Only the percentage change is reported; the owner recomputes Height and
                // PercentageHeight across the rows.
                decimal ratio = value / HeightMm;
                // For example a row at 25 percent edited from 8 mm to 4 mm reports a change of
                // -12.5.
                decimal changeBy = PercentageHeight * ratio - PercentageHeight;
                _sizeManuallyChangedAction(RowNumber, changeBy);
            }
        }

        /// <summary>
        /// Row height in percentage of entire cell height
        /// </summary>
        public decimal PercentageHeight { get; set; }

        /// <summary>
        /// Flag indicating whether the row can be removed/could be set to zero height
        /// </summary>
        public bool CanRemove
        {
            get { return _canRemove; }
            set
            {
                // Notification is raised on every set, even when the value is unchanged.
                _canRemove = value;
                RaisePropertyChanged(() => CanRemove);
            }
        }
    }
}
