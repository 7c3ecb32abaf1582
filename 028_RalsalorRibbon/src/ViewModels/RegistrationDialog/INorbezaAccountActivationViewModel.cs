/*
 * Account-based serial activation that adds an authentication view model, a login command and an
 * error message to the serial activation contract.
 */
using Ralsalor.Core;
using Ralsalor.Core.TemplateSelectors;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface INorbezaAccountActivationViewModel : ISerialActivationViewModel
    {
        IAuthenticationViewModel AuthenticationViewModel { get; }
        DelegateCommand LoginCommand { get; }
        string ErrorMessage { get; set; }
    }
}
