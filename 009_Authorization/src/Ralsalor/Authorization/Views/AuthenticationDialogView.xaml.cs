/*
 * WPF user control for the authentication dialog whose ViewModel property is its DataContext and
 * accepts only IAuthenticationDialogViewModel; any other value sets DataContext to null.
 */
using System.Windows.Controls;
using Ralsalor.Authorization.ViewModels;
using Ralsalor.Core.Interaction;

namespace Ralsalor.Authorization.Views
{
	public partial class AuthenticationDialogView : UserControl, IAuthenticationDialogView
	{
		public AuthenticationDialogView()
		{
			InitializeComponent();
		}

		public IModalDialogViewModel ViewModel
		{
			get => DataContext as IAuthenticationDialogViewModel;
			set => DataContext = value as IAuthenticationDialogViewModel;
		}
	}
}
