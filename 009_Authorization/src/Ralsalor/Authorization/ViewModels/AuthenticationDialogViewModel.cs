/*
 * Backs the modal authentication dialog by exposing the shared authentication view model. It
 * closes the dialog by publishing CloseModalDialogEvent with its own Id, either from CloseCommand
 * or automatically once authentication turns busy.
 */
using System;
using System.ComponentModel;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;

namespace Ralsalor.Authorization.ViewModels
{
	public class AuthenticationDialogViewModel : IAuthenticationDialogViewModel, IModalDialogViewModel
	{
        private readonly IEventAggregator _eventAggregator;
        private readonly IAuthenticationViewModel _authenticationViewModel;
        private readonly DelegateCommand _closeCommand;
        private readonly Guid _id;

        public AuthenticationDialogViewModel(IEventAggregator eventAggregator,
		    IAuthenticationViewModel authenticationViewModel)
		{
            // A fresh Guid per instance lets the close event target only this dialog.
            _id = Guid.NewGuid();
		    _eventAggregator = eventAggregator;
			_authenticationViewModel = authenticationViewModel;

			Authentication.PropertyChanged += OnAuthenticationChanged;

			_closeCommand = new DelegateCommand(CloseModalView);
		}

		private void OnAuthenticationChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of IsBusy to true closes the dialog; other property changes and IsBusy
			// going false are ignored.
			if (e.PropertyName == nameof(Authentication.IsBusy) && Authentication.IsBusy)
			{
				CloseModalView();
			}
		}

		private void CloseModalView()
		{
			var args = new ModalDialogInfo(Id, false);
			_eventAggregator.GetEvent<CloseModalDialogEvent>().Publish(args);
		}

		#region IAuthenticationDialogViewModel

		public IAuthenticationViewModel Authentication => _authenticationViewModel;
		/// <summary>
		/// IsLogged and IsBusy read through on each access, and this class raises no change
		/// notification for them.
		/// </summary>
		public bool IsLogged => Authentication.IsLogged;
		public bool IsBusy => Authentication.IsBusy;
		public DelegateCommand CloseCommand => _closeCommand;

		#endregion

		#region IModalDialogViewModel

		public Guid Id => _id;
        #endregion
    }
}
