/*
 * Describes one target cell in the sequence selector: its grid row and column, its on-screen size
 * and position, and the side area it belongs to. SetColumnCoordinates places the cell and shows it
 * only when its area matches the area being displayed. Checking or unchecking the cell raises a
 * notification and then runs the refresh callback given at construction.
 */
using System;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class VariableSequenceColumnViewModel: NotificationObject, IVariableSequenceColumnViewModel
    {
        private readonly Action _refreshAction;
        private bool _isChecked;

        
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public Visibility Visibility { get; private set; }
        public int Area { get; private set; }
        public int Height { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }

        public bool IsBarcode { get; }

        public bool IsEnabled { get; }

        /// <summary>
        /// Always null for a target cell.
        /// </summary>
        public ISequenceFormat SequenceFormat => null;

        public string Header => null;

        public bool IsChecked {
            get => _isChecked;
            set { _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
                // The callback runs on every set, even when the value is unchanged, and only after
                // the change notification.
                _refreshAction?.Invoke();
            }
        }

        public void SetColumnCoordinates(int width, int height, int top, int left, int actualArea)
        {
            Height = height;
            Width = width;
            Top = top;
            Left = left;

            // The cell stays visible only on its own side; for example, Area 1 with actualArea 2
            // gives Collapsed.
            Visibility = Area == actualArea ? Visibility.Visible : Visibility.Collapsed;

            RaisePropertyChanged(() => Height);
            RaisePropertyChanged(() => Height);
            RaisePropertyChanged(() => Width);
            RaisePropertyChanged(() => Top);
            RaisePropertyChanged(() => Left);
            RaisePropertyChanged(() => Visibility);
        }

        /// <summary>
        /// No change notification is raised, so bound views see new indices only after another
        /// property refresh.
        /// </summary>
        public void SetGridCoordinates(int row, int column)
        {
            RowIndex = row;
            ColumnIndex = column;
        }

        public VariableSequenceColumnViewModel(int area, bool isBarcode, bool forRemove, Action refreshAction)
        {
            Area = area;
            _refreshAction = refreshAction;
            IsBarcode = isBarcode;
            // Cells created with forRemove are shown disabled.
            IsEnabled = !forRemove;
        }
    }
}
