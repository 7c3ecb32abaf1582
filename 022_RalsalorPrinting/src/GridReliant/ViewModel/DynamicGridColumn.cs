/*
 * Holds one column of a dynamic grid: its number, its width in dots and its share as a percentage.
 * Setting WidthMm leaves the column unchanged and reports the percentage change through the
 * callback. Only IsActivated and CanRemove raise change notifications.
 */
using Prism.Mvvm;
using Ralsalor.Core.ViewModels;
using System;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class DynamicGridColumn : BindableBase, IDynamicGridColumn
    {
        /// <summary>
        /// The callback receives the column number and the percentage-point change.
        /// </summary>
        private readonly Action<int, decimal> _sizeManuallyChangedAction;
        private bool _isActivated;
        private bool _canRemove;
        private int _columnNumber;
        private int _width;
        private decimal _percentageWidth;

        public DynamicGridColumn(int columnNumber, int width, decimal percentageWidth, Action<int, decimal> sizeManuallyChangedAction)
        {
            _sizeManuallyChangedAction = sizeManuallyChangedAction;
            ColumnNumber = columnNumber;
            Width = width;
            PercentageWidth = percentageWidth;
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

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set
            {
                _columnNumber = value;
            }
        }

        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public decimal WidthMm
        {
            // Converts at 12 dots per mm, rounded to 0.1. For example, 305 dots gives 25.4 mm.
            get { return Decimal.Round(Width / (decimal)12, 1); }
            set
            {
                // Compares against the rounded value, so equal input skips the callback.
                if (WidthMm == value)
                {
                    return;
                }

                // Example: 25 mm at 20% set to 30 mm gives a ratio of 1.2 and a change of 24 − 20
                // = 4. If the current width is 0, this division throws DivideByZeroException.
                var ratio = value / WidthMm;
                var newWidthPercentage = PercentageWidth * ratio - PercentageWidth;

                // Width and PercentageWidth are not updated here, only reported.
                _sizeManuallyChangedAction(ColumnNumber, newWidthPercentage);
            }
        }

        public decimal PercentageWidth
        {
            get { return _percentageWidth; }
            set { _percentageWidth = value; }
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
