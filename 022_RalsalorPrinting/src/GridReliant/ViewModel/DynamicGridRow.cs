/*
 * Holds one row of a dynamic grid: its number, its height in dots and its share as a percentage.
 * Setting HeightMm does not resize the row; it passes the percentage change to the callback. Only
 * IsActivated and CanRemove raise change notifications.
 */
using Prism.Mvvm;
using Ralsalor.Core.ViewModels;
using System;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class DynamicGridRow : BindableBase, IDynamicGridRow
    {
        /// <summary>
        /// The callback receives the row number and the percentage-point change.
        /// </summary>
        private readonly Action<int, decimal> _sizeManuallyChangedAction;
        private bool _isActivated;
        private bool _canRemove;
        private int _rowNumber;
        private int _height;
        private decimal _percentageHeight;

        public DynamicGridRow(int rowNumber, int height, decimal percentageHeight, Action<int, decimal> sizeManuallyChangedAction)
        {
            _sizeManuallyChangedAction = sizeManuallyChangedAction;
            RowNumber = rowNumber;
            Height = height;
            PercentageHeight = percentageHeight;
        }

        public bool IsActivated
        {
            get { return _isActivated; }
            set
            {
                if (value == _isActivated)
                {
                    return;
                }
                _isActivated = value;
                RaisePropertyChanged(nameof(IsActivated));
            }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set
            {
                _rowNumber = value;
            }
        }

        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public decimal HeightMm
        {
            // Dots become mm at 12 per mm, rounded to one decimal. For example, 246 dots gives
            // 20.5 mm.
            get { return Decimal.Round(Height / (decimal)12, 1); }
            set
            {
                // The check uses the rounded value, so entering the displayed height does nothing.
                if (HeightMm == value)
                {
                    return;
                }

                // Example: 20 mm at 50% set to 10 mm gives a ratio of 0.5 and a change of 25 − 50
                // = −25. A current height of 0 makes this division throw DivideByZeroException.
                var ratio = value / HeightMm;
                var newHeightPercentage = PercentageHeight * ratio - PercentageHeight;

                // Height and PercentageHeight stay as they are, and only the change is reported.
                _sizeManuallyChangedAction(RowNumber, newHeightPercentage);
            }
        }

        public decimal PercentageHeight
        {
            get { return _percentageHeight; }
            set { _percentageHeight = value; }
        }

        public bool CanRemove
        {
            get { return _canRemove; }
            set
            {
                _canRemove = value;
                RaisePropertyChanged(nameof(CanRemove));
            }
        }
    }
}
