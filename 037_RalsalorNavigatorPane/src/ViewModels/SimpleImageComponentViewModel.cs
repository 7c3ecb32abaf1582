/*
 * Wraps one bitmap as a bindable element for a canvas layout, with position, size, grid cell, area
 * and orientation all taken from the constructor. Only Left, Top and Visibility can change
 * afterwards, and each raises PropertyChanged through BindableBase so bound views can move or hide
 * the element. RotateAngle is derived from the orientation on each read rather than stored.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media.Imaging;
using Prism.Mvvm;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Services;
using System.Windows;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public class SimpleImageComponentViewModel : BindableBase, ISimpleImageComponentViewModel
    {
        private int _top;
        private int _left;
        private readonly BitmapImage _imageData;
        private readonly int _width;
        private readonly int _area;
        private readonly int _height;
        private readonly int _gridRow;
        private readonly int _gridCol;
        private readonly Orientation _orientation;
        private Visibility _visibility;

        public BitmapImage ImageData { get { return _imageData; } }

        /// <summary>
        /// Left and Top are set through their setters, so the equality check and notification run
        /// here too, while the other values go straight into readonly fields.
        /// </summary>
        public SimpleImageComponentViewModel(BitmapImage imageData, CanvasElementDimensions canvasElementDimensions, 
            int gridRow, int gridCol, int area, Orientation orientation)
        {
            _imageData = imageData;
            Left = canvasElementDimensions.Left;
            Top = canvasElementDimensions.Top;
            _width = canvasElementDimensions.Width;
            _height = canvasElementDimensions.Height;
            _gridRow = gridRow;
            _gridCol = gridCol;
            _area = area;
            _orientation = orientation;
        }
         
        public int Left
        {
            get
            {
                return _left;
            }
            set
            {
                // Equal values are ignored, so setting Left to 10 twice raises only one
                // notification.
                if (value == _left) return;
                _left = value;
                RaisePropertyChanged(nameof(Left));
            }
        }

        public int Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (value == _top) return;
                _top = value;
                RaisePropertyChanged(nameof(Top));
            }
        }

        public int Width { get { return _width; } }
        /// <summary>
        /// Because the orientation field is readonly, no change notification is raised for this
        /// value.
        /// </summary>
        public int RotateAngle { get { return OrientationHelper.OrientationToRotateAngle(_orientation); } }

        public int Area
        {
            get
            {
                return _area;
            }
        }
        /// <summary>
        /// Starts as Visible, the default enum value, until a caller sets it.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                // Unlike Left and Top, there is no equality check, so every assignment raises
                // PropertyChanged, even with an unchanged value.
                _visibility = value;
                RaisePropertyChanged(nameof(Visibility));
            }
        }

        public int Height { get { return _height; } }
        public int GridRow { get { return _gridRow; } }
        public int GridCol { get { return _gridCol; } }
    }
}
