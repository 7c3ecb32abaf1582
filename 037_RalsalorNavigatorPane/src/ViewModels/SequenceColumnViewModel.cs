/*
 * Places one sequence column inside a marker view. The format, barcode flag, enabled flag and
 * owning area are fixed at construction. Size, position and visibility are pushed in later through
 * SetColumnCoordinates. Their setters are private and raise nothing, so that method raises the
 * notifications itself once every value is stored.
 */
using Prism.Mvvm;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views.Behavior;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Ralsalor.NavigatorPane.ViewModels
{
	[SuppressMessage(category: "Style", checkId: "IDE1006", Justification = "False alarm raised by getters.")]
	public class SequenceColumnViewModel : BindableBase, ISequenceColumnViewModel, IColumnViewModel
    {
        #region Fields

        private Visibility _visibility;
        private readonly int _area;
        private int _height;
        private int _left;
        private int _top;
        private int _width;
        private readonly ISequenceFormat _sequenceFormat;
        private readonly bool _isBarcode;
        private readonly bool _isEnabled;

        #endregion

        #region Properties (public)

        public Visibility Visibility
        {
            get => _visibility;
            private set => _visibility = value;
        }

        public int Area => _area;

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

        public ISequenceFormat SequenceFormat => _sequenceFormat;

        public bool IsBarcode => _isBarcode;

        public bool IsEnabled => _isEnabled;

        #endregion

        #region Interface implementation (public)

        /// <summary>
        /// Until the first call, all coordinates are 0 and Visibility is Visible, the enum's
        /// default, whatever the area.
        /// </summary>
        public void SetColumnCoordinates(int width, int height, int top, int left, int actualArea)
        {
            Height = height; 
            Width = width; 
            Top = top; 
            Left = left;
            
            // The column shows only when the caller's current area equals the area it was created
            // for; for example, a column of area 2 stays collapsed while area 1 is displayed.
            Visibility = Area != actualArea ? Visibility.Collapsed : Visibility.Visible;

            RaisePropertyChanged(nameof(Width));
            RaisePropertyChanged(nameof(Width));
            RaisePropertyChanged(nameof(Height));
            RaisePropertyChanged(nameof(Left));
            RaisePropertyChanged(nameof(Top));
            RaisePropertyChanged(nameof(Visibility));
        }

        #endregion

        public SequenceColumnViewModel(ISequenceFormat sequenceFormat, bool isBarcode, bool isEnabled, int area)
        {
            _area = area;
            _sequenceFormat = sequenceFormat;
            _isBarcode = isBarcode;
            _isEnabled = isEnabled;
        }

        /// <summary>
        /// Read from the sequence format on every access, so it follows any change to that format's
        /// Name.
        /// </summary>
        public string Header => SequenceFormat.Name;


    }
}
