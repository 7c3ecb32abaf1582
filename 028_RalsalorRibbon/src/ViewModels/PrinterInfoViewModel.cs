using Prism.Mvvm;
using Ralsalor.Database.Core.Printing;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// A printer row of the disable list: enabled is the inverse of the printer's disabled flag,
    /// and only a printer that can be disabled takes the change.
    /// </summary>
    public class PrinterInfoViewModel : BindableBase, IPrinterInfoViewModel
    {
        private readonly IPrinterInfo _printerInfo;
        private string _name;

        public PrinterInfoViewModel(IPrinterInfo printerInfo)
        {
            _printerInfo = printerInfo;
            _name = printerInfo.Name;
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsEnabled
        {
            get => !_printerInfo.IsDisabled;
            set
            {
                if (!CanDisable || value == IsEnabled)
                {
                    return;
                }

                _printerInfo.IsDisabled = !value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public bool CanDisable => _printerInfo.CanDisable;

        public bool IsNetworkConnection => _printerInfo is NetworkPrinterInfo;

        public IPrinterInfo GetInfo()
        {
            return _printerInfo;
        }
    }
}
