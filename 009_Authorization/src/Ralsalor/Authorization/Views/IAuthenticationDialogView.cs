using Ralsalor.Core.Interaction;

namespace Ralsalor.Authorization.Views
{
    /// <summary>
    /// Modal sign-in dialog; its view model is an IAuthenticationDialogViewModel.
    /// </summary>
    public interface IAuthenticationDialogView : IModalDialogView
    {
    }
}
