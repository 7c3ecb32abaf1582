/*
 * Activation contract that adds commands to select this activation or to select none.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface ISerialActivationViewModel : IActivationViewModel
    {
        DelegateCommand SelectActivationCommand { get; }
        DelegateCommand SelectNoActivationCommand { get; }
    }
}
