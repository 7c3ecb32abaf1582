/*
 * Lists the saved import templates for the document's media dimension and previews the selected
 * one against the current import data. Initialize must run first, because it stores the navigator
 * and the step whose rows feed the preview. Each selection deserializes the template's import
 * context, merges the leading data rows into one row, adds computed columns and validates the
 * result; if there are no errors, a marker is built from that row and a controller is created for
 * the preview. Select closes the dialog only while a controller exists, and Delete removes the
 * template from both the list and the service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.Controller;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.Properties;
using Ralsalor.DataImport.Service.UserDataImport;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.ViewModels
{
	public class UserDataImportTemplatePickerViewModel : BindableBase, IUserDataImportTemplatePickerViewModel, IModalDialogViewModel
	{
		private readonly ISerializer _mSerializer;
		private readonly IEventAggregator _mEventAggregator;
		private readonly IDataImportManagementService _mDataImportManagementService;
		private readonly IMarkerControllerFactory _mMarkerControllerFactory;
		private readonly IUserDataImportTemplateService _mUserDataImportTemplateService;
		/// <summary>
		/// The first of these services that supports the current step supplies the expected column
		/// count.
		/// </summary>
		private readonly IDataImportContextService[] _mDataImportContextInfoServices;
		private IUserDataImportTemplateViewModel _mSelectedTemplate;
		private IDataImportStepViewModel _mDataImportStepViewModel;
		private INavigatorViewModelCore _mNavigatorViewModelCore;
		private IMarkerController _mController;
		private IList<string> _mValidationErrors;
		private ObservableCollection<IUserDataImportTemplateViewModel> _mTemplates;
		private readonly DelegateCommand _mSelectCommand;
		private readonly DelegateCommand _mDeleteTemplateCommand;
		private IMediaDimension _mediaDimension;
		private readonly Guid _mId;

		public UserDataImportTemplatePickerViewModel(
			IUserDataImportTemplateService userDataImportTemplateService,
			ISerializer serializer,
			IEventAggregator eventAggregator,
			IDataImportManagementService dataImportManagementService,
			IMarkerControllerFactory markerControllerFactory,
			IDataImportContextService[] dataImportContextInfoServices)
		{
			_mId = Guid.NewGuid();
			_mSerializer = serializer;
			_mEventAggregator = eventAggregator;
			_mDataImportManagementService = dataImportManagementService;
			_mMarkerControllerFactory = markerControllerFactory;
			_mDataImportContextInfoServices = dataImportContextInfoServices;
			_mUserDataImportTemplateService = userDataImportTemplateService;
			Templates = new ObservableCollection<IUserDataImportTemplateViewModel>();
			_mSelectCommand = new DelegateCommand(BeginReadTemplate, CanBeginReadingTemplate);
			// Delete is enabled whenever a template is selected.
			_mDeleteTemplateCommand = new DelegateCommand(DeleteTemplate, CanUnloadTemplate);
		}

		private void DeleteTemplate()
		{
			// The selection is captured before it is cleared, because the service call needs its
			// Id afterwards.
			var selected = SelectedTemplate;
			var currentIndex = Templates.IndexOf(SelectedTemplate);
			Templates.RemoveAt(currentIndex);
			SelectedTemplate = null;
			// Clearing the controller removes the preview and disables Select.
			Controller = null;
			_mUserDataImportTemplateService.Delete(selected.Id);
		}

		private bool CanBeginReadingTemplate()
		{
			return CanUnloadTemplate() && Controller != null;
		}

		private bool CanUnloadTemplate()
		{
			return SelectedTemplate != null;
		}

		private void BeginReadTemplate()
		{
			// Publishes a close request carrying this dialog's Id and a positive result.
			_mEventAggregator.GetEvent<CloseModalDialogEvent>()?.Publish(new ModalDialogInfo(Id, true));
		}

		public ObservableCollection<IUserDataImportTemplateViewModel> Templates
		{
			get => _mTemplates;
			set => _mTemplates = value;
		}

		public IUserDataImportTemplateViewModel SelectedTemplate
		{
			get => _mSelectedTemplate;
			set
			{
				_mSelectedTemplate = value;
				// Every selection change re-validates and then refreshes both commands.
				SetValidationErrors();
				RaisePropertyChanged(nameof(SelectedTemplate));
				SelectCommand.RaiseCanExecuteChanged();
				DeleteTemplateCommand.RaiseCanExecuteChanged();
			}
		}

		private void SetValidationErrors()
		{
			// A template missing either content gets no preview, and errors and controller stay as
			// they were.
			if (SelectedTemplate?.TemplateContent == null || SelectedTemplate?.MarkerTemplateContent == null)
			{
				return;
			}

			var templateContext = _mSerializer.Deserialize<DataImportContext>(SelectedTemplate.TemplateContent);
			// Builds one preview row. A header row is skipped unless IsColumnNamesInFirstRow is
			// explicitly false, so null counts as a header; then MergeRowsNumber rows (1 when
			// unset) are joined cell by cell. Rows [h1,h2], [a,b], [c,d] with a header and a merge
			// of 2 give [a,b,c,d].
			var strings = _mDataImportStepViewModel.Rows.Cast<IDataRow>()
				.ToList()
				.Skip(SelectedTemplate.IsColumnNamesInFirstRow != false ? 1 : 0)
				.Take(SelectedTemplate.MergeRowsNumber.GetValueOrDefault(1))
				.ToList()
				.SelectMany(e => e.RowData);
			var newDataRow = new DataRow(0, 0, strings.ToArray());

			// Additional columns are appended in order, each computed from the growing row, so a
			// later column can read an earlier one by index.
			templateContext.AdditionalColumns.ForEach(column =>
				newDataRow.RowData.Add(PrepareNotMarkerColumnEditingStep(column, newDataRow)));

			var isContinuousMedia = _mNavigatorViewModelCore.DocumentMedia.MediaDimension.MediaType.IsContinous;

			ValidationErrors = GetValidationResult(
				templateContext,
				new List<IDataRow> { newDataRow },
				SelectedTemplate,
				isContinuousMedia
			);

			if (ValidationErrors.Count > 0)
			{
				// Any error drops the preview, which disables Select.
				Controller = null;

				return;
			}

			var templateInfo = new TemplateInfo(SelectedTemplate.MarkerTemplateContent, false, false);
			// Only the first marker built from the preview row is used; device and settings come
			// from the template, the media from the current import.
			var marker = _mDataImportManagementService.CreateMarkersFor(
					templateContext.DeviceId,
					_mDataImportStepViewModel.DataImportContext.Media,
					0,
					templateInfo,
					new List<IDataRow> { newDataRow },
					templateContext.Settings)
				.FirstOrDefault();

			Controller = _mMarkerControllerFactory.CreateFor(marker, templateInfo.MarkerTemplate, _mNavigatorViewModelCore.DocumentMedia, _mNavigatorViewModelCore);
		}

		/// <summary>
		/// Joins the column's format parts: constants are copied as they are, index parts are read
		/// from the row, and an index past the row's end gives an empty string. Parts [index 0,
		/// "-", index 5] on [a,b] give "a-".
		/// </summary>
		private static string PrepareNotMarkerColumnEditingStep(ColumnContext columnContext, IDataRow context)
		{
			var sb = new System.Text.StringBuilder();
			foreach (var columnViewModel in columnContext.Format)
			{
				if (columnViewModel.ColumnType == DataEditorColumnType.ConstStringColumn)
				{
					sb.Append(columnViewModel.Text);
				}
				else
				{
					sb.Append(columnViewModel.Index >= context.RowData.Count
						? System.String.Empty
						: context.RowData[columnViewModel.Index]);
				}
			}
			return sb.ToString();
		}

		private IList<string> GetValidationResult(
			IDataImportContext templateContext,
			IList<IDataRow> additionalData,
			IUserDataImportTemplateViewModel selectedTemplate,
			bool isContinuousMedia)
		{
			// The expected count is 0 when no service supports the step.
			var settingsColumnCount = _mDataImportContextInfoServices.FirstOrDefault(contextService =>
					contextService.IsSupported(_mDataImportStepViewModel))
				?.CalculateColumnsCount(_mDataImportStepViewModel) ?? 0;

			// A column-count mismatch returns a single error; only templates whose count matches
			// get the device-specific checks.
			if (selectedTemplate.ColumnCount == settingsColumnCount)
			{
				return _mDataImportManagementService.GetErrors(
					templateContext.DeviceId,
					additionalData,
					templateContext.Settings,
					isContinuousMedia
				);
			}
			return new List<string>
			{
				Resources.WrongInputDataColumnsCount
			};
		}

		public void Initialize(IDataImportStepViewModel dataImportStepViewModel, INavigatorViewModelCore navigatorViewModel)
		{
			// The navigator is wrapped in ReadOnlyDataImportNavigator, and templates are fetched
			// by the document's media dimension id.
			_mNavigatorViewModelCore = new ReadOnlyDataImportNavigator(navigatorViewModel);
			var templateData = _mUserDataImportTemplateService.GetForMediaDimensionId(_mNavigatorViewModelCore.DocumentMedia.MediaDimension.Id);
			_mDataImportStepViewModel = dataImportStepViewModel;
			MediaDimension = _mDataImportStepViewModel.DataImportContext.Media.MediaDimension;
			Templates = new ObservableCollection<IUserDataImportTemplateViewModel>(templateData);
		}

		public DelegateCommand SelectCommand => _mSelectCommand;

		public DelegateCommand DeleteTemplateCommand => _mDeleteTemplateCommand;

		public IMarkerController Controller
		{
			get => _mController;
			set
			{
				_mController = value;
				RaisePropertyChanged(nameof(Controller));
			}
		}

		public IMediaDimension MediaDimension
		{
			get => _mediaDimension;
			set => _mediaDimension = value;
		}

		public IList<string> ValidationErrors
		{
			get => _mValidationErrors;
			set
			{
				_mValidationErrors = value;
				RaisePropertyChanged(nameof(ValidationErrors));
			}
		}

		public Guid Id => _mId;
	}
}
