/*
 * Validates imported rows and columns against a settings area built from the connection's marking
 * document template. SetContext makes the preceding editing step update its context, replaces this
 * step's columns and rows with that step's data, then passes that step to the base class.
 * AfterSetContext builds the settings area and validates at once if the step is visible. Later
 * settings-changed events re-run validation only while the step is visible, refilling
 * ValidationErrors and publishing ValidationDoneEvent. UpdateContext writes settings built from
 * the settings area back into the shared import context.
 */
using System.Collections.ObjectModel;
using System.Linq;
using FluentNHibernate.Conventions;
using Prism.Commands;
using Prism.Events;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Services;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.Events;
using Ralsalor.DataImport.Properties;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public class MarkerEditingViewModel : DataImportStepViewModelBase, IMarkerEditingViewModel
    {
        #region Fields

        private readonly IEventAggregator eventAggregator;
        private readonly IDataImportManagementService dataImportManagementService;
        private readonly ISerializer serializer;
        private readonly IClipboardWrapper clipboardWrapper;

        private readonly ObservableCollection<string> validationErrors;

        private readonly DelegateCommand copyToClipboardCommand;
        private readonly IColumnsViewModel columnsViewModel;

        private ISettingsAreaViewModel settingsAreaViewModel;

        #endregion

        #region Construction

        public MarkerEditingViewModel(
            IEventAggregator eventAggregator, 
            IDataImportManagementService dataImportManagementService, 
            ISerializer serializer,
            IClipboardWrapper clipboardWrapper)
        {
            this.dataImportManagementService = dataImportManagementService;

            this.serializer = serializer;
            this.clipboardWrapper = clipboardWrapper;

            this.eventAggregator = eventAggregator;
            this.columnsViewModel = new ColumnsViewModel();

            // SelectorPredicate drops events while the step is hidden, and passing false for
            // keepSubscriberReferenceAlive makes Prism hold only a weak reference to this handler.
            this.eventAggregator.GetEvent<SettingsChangedEvent>()?.Subscribe(SettingsChangedHandler, ThreadOption.PublisherThread, false, SelectorPredicate);
            this.validationErrors = new ObservableCollection<string>();

            // Errors are joined one per line, so an empty list copies an empty string.
            this.copyToClipboardCommand = new DelegateCommand(() => this.clipboardWrapper.SetText(string.Join(System.Environment.NewLine, this.ValidationErrors)));

            this.StepNo = 3;
            this.Title = Resources.DataImportStep3Title;
            this.Description = Resources.DataImportStep3Description;
        }

        #endregion
        /// <summary>
        /// The payload is ignored; any settings change triggers a full revalidation.
        /// </summary>
        private void SettingsChangedHandler(bool empty) => Reload();
        
        private void Reload()
        {
            // Until AfterSetContext has created the settings area, a settings event does nothing.
            if (SettingsAreaViewModel == null)
            {
                return;
            }

            // Clearing first replaces the previous run's messages instead of appending to them.
            this.ValidationErrors.Clear();
            this.ValidationErrors.AddRange(
                this.SettingsAreaViewModel.Validate(this.Rows.Cast<IDataRow>().ToList()));

            // IsValid is computed from the collection, so its change must be raised by hand.
            this.RaisePropertyChanged(nameof(this.IsValid));

            // True is published whatever the outcome; listeners must read IsValid for the result.
            this.eventAggregator.GetEvent<ValidationDoneEvent>()?.Publish(true);
        }

        protected override void AfterSetContext()
        {
            base.AfterSetContext();

            // A missing template is replaced by an empty list so the settings area still gets a
            // definition.
            var markingDocumentTemplate = this.DataImportContext.Connection.MarkingDocumentTemplate ?? "[]";
            var settings = this.DataImportContext?.Settings;

            this.SettingsAreaViewModel = this.dataImportManagementService.CreateSettingsAreaViewModel(
                this.DataImportContext.DeviceId,
                this.Columns,
                markingDocumentTemplate,
                settings,
                this.DataImportContext.Media,
                this.DataImportContext.MarkerOrientation);

            // A hidden step skips validation here; SelectorPredicate also blocks later events
            // until it is visible.
            if (this.IsVisible)
            {
                this.Reload();
            }
        }

        public override void UpdateContext()
        {
            base.UpdateContext();

            var markingDocumentTemplate = this.DataImportContext.Connection.MarkingDocumentTemplate ?? "[]";
            // The template is deserialized only to learn whether any double-side frame settings
            // exist; for "[]" the list is empty and hasDoubleSideFrames is false.
            var deserializedSettings = this.serializer.Deserialize<System.Collections.Generic.IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings>>(markingDocumentTemplate);

            var hasDoubleSideFrames = deserializedSettings.OfType<Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings>().Any();
            this.DataImportContext.Settings = this.dataImportManagementService.BuildContextFrom(this.DataImportContext.DeviceId, this.SettingsAreaViewModel, hasDoubleSideFrames);
        }

        #region Properties

        /// <summary>
        /// Before any Reload the list is empty, so the step reports valid.
        /// </summary>
        public bool IsValid => this.ValidationErrors.IsEmpty();

        public ObservableCollection<string> ValidationErrors => this.validationErrors;
        public override string DataTemplateName => "DATA_IMPORT_STEP_EDIT_TEMPLATE";
        public DelegateCommand CopyToClipboardCommand => this.copyToClipboardCommand;

        public IColumnsViewModel Columns => this.columnsViewModel;
        public ISettingsAreaViewModel SettingsAreaViewModel
        {
            get => this.settingsAreaViewModel;
            private set => this.settingsAreaViewModel = value;
        }

        #endregion

        public override void SetContext(IDataImportStepViewModel stepViewModel)
        {
            // The cast throws if the preceding step is not a data editing step.
            var markerEditingViewModel = (IDataEditingViewModel)stepViewModel;

            // The preceding step pushes its edits into the context before its columns and rows are
            // copied.
            markerEditingViewModel.UpdateContext();
            
            // Clearing before AddRange keeps repeated entry into this step from duplicating
            // columns and rows.
            this.Columns.Columns.Clear();
            this.Rows.Clear();
            this.Columns.Columns.AddRange(markerEditingViewModel.Columns.Columns);
            this.Rows.AddRange(markerEditingViewModel.RowsViewModel.Cast<DataRow>());

            base.SetContext(markerEditingViewModel);
        }

        bool SelectorPredicate(bool empty)
        {
            return IsVisible;
        }
    }
}
