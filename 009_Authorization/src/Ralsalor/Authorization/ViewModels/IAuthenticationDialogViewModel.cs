/*
 * Extends the modal dialog view-model contract with a nested authentication view model, read-only
 * logged-in and busy flags, and a Prism DelegateCommand for closing. Every member is get-only, so
 * state changes come from the implementation.
 */
using System.Security;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Microsoft.Extensions.Logging;
using Unity;
using System.Security.Authentication;
using Prism.Commands;
using Norbeza.Infrastructure.Authorization.Models;
using System.Linq.Expressions;

namespace Ralsalor.Authorization.ViewModels
{
    public interface IAuthenticationDialogViewModel : IModalDialogViewModel
    {
        IAuthenticationViewModel Authentication { get; }
        bool IsLogged { get; }
        bool IsBusy { get; }
        DelegateCommand CloseCommand { get; }
    }
}
