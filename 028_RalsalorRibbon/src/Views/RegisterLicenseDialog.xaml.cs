/*
 * License registration dialog view that holds its injected view model as its DataContext.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;
using System.Windows.Controls;

namespace Ralsalor.Ribbon.Views
{
    public partial class RegisterLicenseDialog : UserControl, IRegisterLicenseDialog
    {
        public RegisterLicenseDialog(IRegisterLicenseDialogViewModel viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = viewModel;
        }

        public IModalDialogViewModel ViewModel
        {
            get => this.DataContext as IRegisterLicenseDialogViewModel;
            // Any value that is not an IRegisterLicenseDialogViewModel, including null, clears
            // DataContext, and the getter likewise returns null for any other context.
            set => this.DataContext = value as IRegisterLicenseDialogViewModel;
        }
    }
}
