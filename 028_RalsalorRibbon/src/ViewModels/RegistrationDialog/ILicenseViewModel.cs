/*
 * License choice in the registration dialog: a name, an availability flag, Activate taking a Guid,
 * and CanActivate taking whether the serial is valid.
 */
using System;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface ILicenseViewModel : IDataTemplateNameProvider
    {
       
        string Name { get; }
        bool IsAvailable { get; set; }

        void Activate(Guid id);

        bool CanActivate(bool isSerialValid);
    }
}
