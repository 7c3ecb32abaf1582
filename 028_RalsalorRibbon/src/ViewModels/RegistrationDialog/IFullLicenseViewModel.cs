/*
 * Full license option that adds a serial, its visibility and a selected activation from an
 * observable list. It reports validation errors through INotifyDataErrorInfo.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface IFullLicenseViewModel : ILicenseViewModel,INotifyDataErrorInfo
    {
        string Serial { get; set; }
        bool IsSerialNumberVisible { get; }

        IActivationViewModel SelectedActivation { get; set; }

        ObservableCollection<IActivationViewModel> Activations { get; }
    }
}
