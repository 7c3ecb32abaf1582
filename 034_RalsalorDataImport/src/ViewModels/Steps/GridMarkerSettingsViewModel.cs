/*
 * Extends marker settings with a grid cell's position and size, copied from the dimension object
 * once at construction. Only Top can change afterwards, and it raises a change notification.
 * Width, height, left and the barcode flag stay fixed.
 */
using Prism.Events;
using Ralsalor.Common.Models;
using Ralsalor.Core.DataImport;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public class GridMarkerSettingsViewModel : MarkerSettingsViewModel, IGridMarkerSettingsViewModel
    {
        private readonly int _width;
        private readonly bool _isBarcodeCell;
        private readonly int _height;
        private int _top;
        private readonly int _left;

        public int Width { get { return _width; } }
        public bool IsBarcodeCell { get { return _isBarcodeCell; } }
        public int Height { get { return _height; } }
        public int Top
        {
            get { return _top; }
            set
            {
                if (value == _top) return;
                _top = value;
                RaisePropertyChanged();
            }
        }

        public int Left { get { return _left; } }

        public GridMarkerSettingsViewModel(IEventAggregator eventAggregator, string heading, string description, ISettingsValue value,
            ICellDimension dimension, bool isBarcodeCell) 
            : base(eventAggregator, heading, description, value) 
        {
            _isBarcodeCell = isBarcodeCell;
            _width = dimension.Width;
            _height = dimension.Height;
            // The integers are copied, so later changes to the dimension object are not seen here.
            _top = dimension.Top;
            _left = dimension.Left;
        }
    }
}
