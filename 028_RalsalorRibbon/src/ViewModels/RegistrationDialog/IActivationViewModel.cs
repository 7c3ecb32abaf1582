/*
 * One activation method in the registration dialog, with a button name and path, availability,
 * visibility and serial-visibility flags. Initialize takes registration info, Activate takes a
 * serial and a Guid, and CanActivate takes whether the serial is valid.
 */
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Ribbon.License;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface IActivationViewModel : IDataTemplateNameProvider
    {
        string ActivationButtonName { get; }
        string ActivationButtonPath { get; }
        bool IsAvailable { get; set; }
        bool IsVisible { get; }
        bool IsSerialNumberVisible { get; }

        void Initialize(RegistrationInfo licenseHolder);

        void Activate(string serial,System.Guid id);

        bool CanActivate(bool isSerialValid);
    }
}
