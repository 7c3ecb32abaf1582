/*
 * Bindable IsRotated flag; every set raises PropertyChanged, even when the value does not change.
 */
using Prism.Mvvm;

namespace Ralsalor.Printing.GridReliant.Thermo.ViewModels
{
    public class MarkerShiftTooltipViewModel : BindableBase, IMarkerShiftTooltipViewModel
    {
        private bool _isRotated;
        public bool IsRotated
        {
            get => _isRotated;
            set
            {
                _isRotated = value;
                RaisePropertyChanged(nameof(IsRotated));
            }
        }
    }
}
