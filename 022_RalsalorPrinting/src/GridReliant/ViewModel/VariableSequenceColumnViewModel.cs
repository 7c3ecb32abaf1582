/*
 * Represents one selectable grid cell in a variable sequence selector marker. Its side (Area) and
 * its barcode and enabled flags are fixed at construction. SetGridCoordinates records its row and
 * column, and SetColumnCoordinates places and sizes it, showing it only when its area is the one
 * being displayed. Checking or unchecking it runs the refresh action supplied by its creator.
 */
using System;
using System.Windows;
using Prism.Mvvm;
using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Models.Ralsalor;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class VariableSequenceColumnViewModel : BindableBase, IVariableSequenceColumnViewModel
    {
        private readonly Action _refreshAction;
        private bool _isChecked;
        private int _rowIndex;
        private int _columnIndex;
        private Visibility _visibility;
        private int _area;
        private int _height;
        private int _left;
        private int _top;
        private int _width;
        private readonly bool _isBarcode;
        private readonly bool _isEnabled;

        /// <summary>
        /// The property setters are private and raise nothing, and SetColumnCoordinates sends the
        /// geometry notifications in one batch.
        /// </summary>
        public int RowIndex
        {
            get => _rowIndex;
            private set => _rowIndex = value;
        }

        public int ColumnIndex
        {
            get => _columnIndex;
            private set => _columnIndex = value;
        }

        public Visibility Visibility
        {
            get => _visibility;
            private set => _visibility = value;
        }

        public int Area
        {
            get => _area;
            private set => _area = value;
        }

        public int Height
        {
            get => _height;
            private set => _height = value;
        }

        public int Left
        {
            get => _left;
            private set => _left = value;
        }

        public int Top
        {
            get => _top;
            private set => _top = value;
        }

        public int Width
        {
            get => _width;
            private set => _width = value;
        }

        public bool IsBarcode => _isBarcode;

        public bool IsEnabled => _isEnabled;

        /// <summary>
        /// This column type carries no sequence format or header, so both members always return
        /// null.
        /// </summary>
        public ISequenceFormat SequenceFormat => null;

        public string Header => null;

        public bool IsChecked
        {
            get => _isChecked;
            // Raises PropertyChanged and runs the refresh action on every assignment, even when
            // the value does not change. A null action is skipped.
            set
            {
                _isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
                _refreshAction?.Invoke();
            }
        }

        public void SetColumnCoordinates(int width, int height, int top, int left, int actualArea)
        {
            Height = height;
            Width = width;
            Top = top;
            Left = left;
            // Example: a column built with area 1 is Visible when actualArea is 1 and Collapsed
            // for any other value.
            Visibility = Area == actualArea ? Visibility.Visible : Visibility.Collapsed;
            RaisePropertyChanged(nameof(Width));
            RaisePropertyChanged(nameof(Height));
            RaisePropertyChanged(nameof(Visibility));
            RaisePropertyChanged(nameof(Top));
            RaisePropertyChanged(nameof(Left));
            RaisePropertyChanged(nameof(Area));
        }

        /// <summary>
        /// Unlike SetColumnCoordinates, this raises no change notifications.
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
            _isBarcode = isBarcode;
            // A column created for removal is reported as disabled.
            _isEnabled = !forRemove;
        }
    }
}
