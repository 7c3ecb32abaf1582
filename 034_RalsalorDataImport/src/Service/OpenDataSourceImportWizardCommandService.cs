/*
 * Exposes four Prism commands that start a data import. The CSV, Excel and Winsign commands show a
 * file dialog. Their callbacks build a connection view model through the factory, check that it is
 * valid, then open the wizard; an invalid connection shows an error dialog instead. The text
 * command opens the wizard directly with an empty in-memory CSV connection. The wizard and the
 * Winsign connection read the navigator captured from NavigatorViewModelCreatedEvent, so that
 * event must have been published before any command runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using JetBrains.Annotations;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.Factories;
using Ralsalor.DataImport.Properties;
using Ralsalor.DataImport.View;
using Ralsalor.DataImport.ViewModels;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Service
{
	[CLSCompliant(false)]
	public class OpenDataSourceImportWizardCommandService : IOpenDataSourceImportWizardCommandService
	{
		private readonly IInteractionViewModel _interactionViewModel;
		private readonly Func<IDataImportWizardView> _createDataImportWizardView;
		private readonly Func<IWinsignImportWizardView> _createWinsignImportWizardView;
		private readonly Func<IDataImportWizardViewModel> _createDataImportWizardViewModel;
		private readonly IDataSourceConnectionViewModelFactory _dataSourceConnectionViewModelFactory;
		/// <summary>
		/// This is the only mutable field; it is replaced each time a navigator-created event
		/// arrives.
		/// </summary>
		private INavigatorViewModelCore _currentNavigatorViewModel;
		private readonly DelegateCommand _openCsvFileCommand;
		private readonly DelegateCommand _openExcelFileCommand;
		private readonly DelegateCommand _openTextCommand;
		private readonly DelegateCommand _openWinsignFileCommand;

		public OpenDataSourceImportWizardCommandService(
			[NotNull] IInteractionViewModel interactionViewModel,
			[NotNull] Func<IDataImportWizardView> createDataImportWizardView,
			[NotNull] IEventAggregator eventAggregator,
			[NotNull] Func<IDataImportWizardViewModel> createDataImportWizardViewModel,
			[NotNull] IDataSourceConnectionViewModelFactory dataSourceConnectionViewModelFactory,
			[NotNull] Func<IWinsignImportWizardView> createWinsignImportWizardView)
		{
			_interactionViewModel = interactionViewModel;
			_createDataImportWizardView = createDataImportWizardView;
			_createDataImportWizardViewModel = createDataImportWizardViewModel;
			_dataSourceConnectionViewModelFactory = dataSourceConnectionViewModelFactory;
			_createWinsignImportWizardView = createWinsignImportWizardView;
			// The subscription is skipped if GetEvent returns null.
			eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()
				?.Subscribe(OnNavigatorViewModelCreated);

			// Each command is created once here and returned by the matching property below.
			_openCsvFileCommand = new DelegateCommand(OpenCsvFile);
			_openExcelFileCommand = new DelegateCommand(OpenExcelFile);
			_openTextCommand = new DelegateCommand(OpenText);
			_openWinsignFileCommand = new DelegateCommand(OpenWinsignFile);
		}

		private void OpenWinsignFile()
		{
			var selectFileNotification = new SelectFileNotification()
			{
				Filter = Resources.OpenWinsignFileFilter
			};
			_interactionViewModel.ShowFileDialog(selectFileNotification, OnFileSelected);
		}

		private void OpenText()
		{
			// With FromFile false, the CSV connector parses Content rather than a file. Here the
			// content starts empty and the title gets an empty file name.
			var viewModel = _dataSourceConnectionViewModelFactory.CreateCsvConnectionViewModel;
			viewModel.FromFile = false;
			viewModel.Content = string.Empty;
			OpenDataSourceImportWizard(viewModel, "");
		}

		private void OpenExcelFile()
		{
			var selectFileNotification = new SelectFileNotification()
			{
				Filter = Resources.OpenExcelFileFilter
			};
			_interactionViewModel.ShowFileDialog(selectFileNotification, OnFileSelectedForExcel);
		}

		private void OnNavigatorViewModelCreated([NotNull] INavigatorViewModelCore navigatorViewModel)
		{
			_currentNavigatorViewModel = navigatorViewModel;
		}

		private void OpenCsvFile()
		{
			var selectFileNotification = new SelectFileNotification()
			{
				Filter = Resources.OpenCsvFileFilter
			};
			_interactionViewModel.ShowFileDialog(selectFileNotification, OnFileSelectedForCsv);
		}

		/// <summary>
		/// Does nothing when the dialog result is null or false, meaning it was cancelled.
		/// Otherwise dataSourceSelected turns the chosen file into a connection, which opens the
		/// wizard only if IsValid.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062", MessageId = "0", Justification = "Will not be null")]
		[SuppressMessage("Microsoft.Design", "CA1062", MessageId = "1", Justification = "Will not be null")]
		private void RequestBrowsingForSourceFile(SelectFileNotification notification, Func<SelectFileNotification, IConnectionViewModel> dataSourceSelected)
		{
			if (!notification.Result.GetValueOrDefault())
			{
				return;
			}

			var connection = dataSourceSelected(notification);
			if (connection.IsValid)
			{
				OpenDataSourceImportWizard(connection, notification.FileName);
				return;
			}

			var confirmation = new CancelableConfirmation
			{
				Content = Resources.BrokenFileErrorMessage,
				Icon = MessageBoxImage.Error
			};
			_interactionViewModel.ShowConfirmationDialog(confirmation);
		}

		/// <summary>
		/// Uses the marker template when exactly one marker controller is selected; with none or
		/// several, it uses the navigator's document template.
		/// </summary>
		private void OpenDataSourceImportWizard(IConnectionViewModel connectionViewModel, string fileName)
		{
			var markerList = _currentNavigatorViewModel.SelectedMarkerControllers;

			if (markerList.Count == 1)
			{
				var markerController = markerList[0];
				connectionViewModel.MarkingDocumentTemplate = markerController.CurrentMarkerTemplateContent;
			}
			else
			{
				connectionViewModel.MarkingDocumentTemplate = _currentNavigatorViewModel.DocumentTemplateContent;    
			}
			
			var viewModel = _createDataImportWizardViewModel();
			viewModel.SetNavigatorViewModel(_currentNavigatorViewModel);
			viewModel.SetConnectionViewModel(connectionViewModel);

			// Leaves without showing anything when the first step is an open-data-source step that
			// reports invalid.
			if (viewModel.CurrentStepViewModel is IOpenDataSourceViewModel stepViewModel && !stepViewModel.IsValid)
			{
				return;
			}

			// Single-step connections get the Winsign view; all others get the multi-step wizard
			// view.
			var view = !connectionViewModel.IsSingleStepView
				? _createDataImportWizardView()
				: _createWinsignImportWizardView();

			view.ViewModel = viewModel;
			var title = string.Format(CultureInfo.InvariantCulture, Resources.MarkerTitle, Resources.ImportMarkersDialog, fileName);
			var dialogContextNotification = new OpenModalDialogNotification(view)
			{
				Title = title
			};
			// The dialog-closed callback does nothing.
			_interactionViewModel.ShowModalDialog(dialogContextNotification, e => { });
		}

		private IConnectionViewModel CreateExcelConnection(SelectFileNotification e)
		{
			var connectionViewModel = _dataSourceConnectionViewModelFactory.CreateExcelConnectionViewModel;
			connectionViewModel.FileName = e.FileName;

			return connectionViewModel;
		}

		private IConnectionViewModel CreateCsvConnection(SelectFileNotification e)
		{
			var connectionViewModel = _dataSourceConnectionViewModelFactory.CreateCsvConnectionViewModel;
			connectionViewModel.FromFile = true;
			// Unlike the other factories, this one tolerates a null notification and leaves
			// FileName null.
			connectionViewModel.FileName = e?.FileName;

			return connectionViewModel;
		}

		private IConnectionViewModel CreateWinsignConnection(SelectFileNotification e)
		{
			var connectionViewModel =
				_dataSourceConnectionViewModelFactory.CreateWinsignConnectionViewModel(_currentNavigatorViewModel.PrinterId);
			connectionViewModel.FileName = e.FileName;

			return connectionViewModel;
		}

		public DelegateCommand OpenCsvFileCommand => _openCsvFileCommand;

		public DelegateCommand OpenExcelFileCommand => _openExcelFileCommand;

		public DelegateCommand OpenTextCommand => _openTextCommand;

		public DelegateCommand OpenWinsignFileCommand => _openWinsignFileCommand;

		private void OnFileSelectedForCsv(SelectFileNotification e)
		{
			RequestBrowsingForSourceFile(e, CreateCsvConnection);
		}

		private void OnFileSelectedForExcel(SelectFileNotification e)
		{
			RequestBrowsingForSourceFile(e, CreateExcelConnection);
		}

		private void OnFileSelected(SelectFileNotification e)
		{
			RequestBrowsingForSourceFile(e, CreateWinsignConnection);
		}
	}
}
