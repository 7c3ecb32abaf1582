/*
 * Exposes two commands that act on the navigator's selected markers: one applies a template and
 * one opens the layout edit dialog. Applying a template builds a fresh ChangeTemplate from the
 * injected factory and fills in the mode and navigator view model. It then publishes that command
 * as a RunUndoRedoCommandEvent rather than running it here. Both commands decide whether they are
 * enabled from the current marker selection. The base class's selection and navigator-replacement
 * hooks re-raise CanExecuteChanged so the UI re-queries them, and the shared Locker serialises the
 * apply handler and its can-execute check.
 */
using System;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command.ComponentSettings;
using Ralsalor.NavigatorPane.Views;

#pragma warning disable CS3003 // Type is not CLS-compliant

namespace Ralsalor.NavigatorPane.Service
{
	[CLSCompliant(false)]
	public class TemplateService : OperateOnMarkerServiceBase, ITemplateService, IMarkerSettingsService
	{
		/// <summary>
		/// Called once per application, so each published command object carries only the mode and
		/// view model of that one request.
		/// </summary>
		private readonly Func<ChangeTemplate> _createAddTemplateFunc;
		private readonly Func<IEditLayoutDialogView> _createEditLayoutDialog;
		private readonly Func<IEditLayoutDialogViewModel> _createEditLayoutDialogViewModel;
		private readonly IInteractionViewModel _interactionViewModel;
		private readonly IComponentSettingsService _componentSettingsService;
		private readonly StructDelegateCommand<ApplyTemplateMode> _applyTemplateCommand;
		private readonly DelegateCommand _openLayoutEditDialogCommand;

		public TemplateService(IEventAggregator eventAggregator, Func<ChangeTemplate> createAddTemplateFunc,
			Func<IEditLayoutDialogView> createEditLayoutDialog,
			Func<IEditLayoutDialogViewModel> createEditLayoutDialogViewModel, IInteractionViewModel interactionViewModel,
			IComponentSettingsService componentSettingsService) : base(eventAggregator)
		{
			_createAddTemplateFunc = createAddTemplateFunc;
			_createEditLayoutDialog = createEditLayoutDialog;
			_createEditLayoutDialogViewModel = createEditLayoutDialogViewModel;
			_interactionViewModel = interactionViewModel;
			_componentSettingsService = componentSettingsService;
			// The command's can-execute is CanApplyTemplate, so the UI enables it only under the
			// selection rules in CanApplyTemplateByMode.
			_applyTemplateCommand =
				new StructDelegateCommand<ApplyTemplateMode>(e => ApplyTemplate(e), CanApplyTemplate);
			_openLayoutEditDialogCommand = new DelegateCommand(OpenLayoutEditDialog, CanEditLayout);
		}


		private void ApplyTemplate(ApplyTemplateMode? e)
		{
			lock (Locker)
			{
				// A null mode or an active ReloadMode (from the base class) publishes nothing, so
				// template changes are not queued while the base is reloading.
				if (e == null || ReloadMode)
				{
					return;
				}

				var changeCommand = _createAddTemplateFunc();
				// Value is safe to read here because the null case has already returned.
				changeCommand.Action = e.Value;
				changeCommand.NavigatorViewModel = NavigatorViewModel;
				EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCommand);
			}
		}

		private bool CanApplyTemplate(ApplyTemplateMode? e)
		{
			lock (Locker)
			{
				return e != null && IsSelectedDocument() && CanApplyTemplateByMode(e);
			}
		}

		/// <summary>
		/// Mode All is enabled when any selected controller has CustomTemplate set; every other
		/// mode needs exactly one selected controller with CustomTemplate. For example, with two
		/// selected and one custom, All is true but any other mode is false because the count is 2.
		/// </summary>
		private bool CanApplyTemplateByMode(ApplyTemplateMode? e)
		{
			var selectedControllers = NavigatorViewModel?.SelectedMarkerControllers;
			if (e == ApplyTemplateMode.All)
			{
				// Comparing with true turns the null from a missing view model or selection into
				// false.
				return selectedControllers?.Any(c => c.ViewModel.CustomTemplate) == true;
			}

			if (selectedControllers?.Count == 1)
			{
				return selectedControllers[0].ViewModel?.CustomTemplate ?? false;
			}

			return false;
		}

		private bool CanEditLayout()
		{
			// Exactly one selected controller is required, which OpenLayoutEditDialog relies on
			// when it reads First().
			var selected = (ISelectableMarkersList)NavigatorViewModel;
			return selected?.SelectedMarkerControllers.Count == 1;
		}

		private void OpenLayoutEditDialog()
		{
			var viewModel = _createEditLayoutDialogViewModel();

			// The first selected controller's settings are passed through the settings service's
			// Clone, so the dialog receives that clone rather than the list returned by the view
			// model.
			var logoComponentSettings = NavigatorViewModel
				?.SelectedMarkerControllers.First().ViewModel.GetComponentsSettings();
			viewModel.Initialize(NavigatorViewModel?.DocumentMedia, _componentSettingsService.Clone(logoComponentSettings), NavigatorViewModel);
			var view = _createEditLayoutDialog();
			view.ViewModel = viewModel;

			var modal = new OpenModalDialogNotification(view)
			{
				Title = viewModel.Title
			};

			_interactionViewModel.ShowModalDialog(modal,
				e =>
				{
				});
		}

		private bool IsSelectedDocument()
		{
			var selected = (ISelectableMarkersList)NavigatorViewModel;
			return selected?.SelectedMarkerControllers.Count > 0;
		}

		protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
		{
			// Commands are re-evaluated only when the selected state differs between the previous
			// and the new navigator view model; if both have or both lack a selection, nothing is
			// raised.
			if (isPreviousSelected == IsSelectedDocument())
			{
				return;
			}

			_applyTemplateCommand.RaiseCanExecuteChanged();
			_openLayoutEditDialogCommand.RaiseCanExecuteChanged();
		}

		protected override void SelectedMarkerChanged()
		{
			_applyTemplateCommand.RaiseCanExecuteChanged();
			_openLayoutEditDialogCommand.RaiseCanExecuteChanged();
		}

		protected override void OnNullApplyTemplate()
		{
			// After the base handling, only the apply command is re-evaluated; the layout
			// command's enabled state depends on the selection count alone.
			base.OnNullApplyTemplate();
			_applyTemplateCommand.RaiseCanExecuteChanged();
		}

		public StructDelegateCommand<ApplyTemplateMode> ApplyTemplateCommand => _applyTemplateCommand;

		public DelegateCommand OpenLayoutEditDialogCommand => _openLayoutEditDialogCommand;
	}
}
