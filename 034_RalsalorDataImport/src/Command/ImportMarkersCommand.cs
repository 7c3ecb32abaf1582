/*
 * Imports data rows as new markers into a navigator's marker list, as a command that can be
 * undone. SetCommandParameters must be called first: it captures the navigator, the rows, the
 * insertion anchor (the last selected marker) and the template to use. Execute hands StartTask to
 * the task wrapper as the work and EndTask as its follow-up. StartTask builds marker controllers
 * from the rows through the import service and the controller factory. EndTask inserts them after
 * the anchor, renumbers the list and selects them, while Undo removes them and restores the anchor
 * selection and any empty marker the import replaced.
 */
namespace Ralsalor.DataImport.Command {
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Core;
    using Core.Controller;
    using Core.DataImport;
    using Core.Events;
    using Core.Factories;
    using Core.Views;
    using Core.Wrappers;
    using Prism.Events;
    using Properties;
    using Ralsalor.Business.Command;
    using Ralsalor.Domain.Entities;
    using ViewModels.Steps;
    using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;
    public class ImportMarkersCommand : MarkerOrderChangingCommand, IImportMarkersCommand, ITrackableCommand {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly IDataImportManagementService _dataImportManagementService;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IEventAggregator _eventAggregator;

        private bool _singleStepWizard;
        private int _insertAfterIndex;
        private IMarkerController _markerControllerAfterWhichToInsert;
        /// <summary>
        /// Imported controllers; once filled, a repeated Execute reuses them instead of creating
        /// markers again.
        /// </summary>
        private IList<IMarkerController> _markerControllers;
        /// <summary>
        /// The document's only marker when it had no components; the import takes it out and Undo
        /// puts it back.
        /// </summary>
        private IMarkerController _markerControllerToRemove;
        private INavigatorViewModelCore _navigatorViewModelCore;
        private IMarkerSettingsContextBase _settingsContext;
        private IList<DataRow> _rows;
        private string _appropriateTemplate;
        private string _templateContent;
        private bool _recreateMarkers;

        public ImportMarkersCommand(IMarkerControllerFactory markerControllerFactory, IDataImportManagementService dataImportManagementService,
                                    ITaskFactoryWrapper taskFactoryWrapper, IEventAggregator eventAggregator) {
            _markerControllerFactory = markerControllerFactory;
            _taskFactoryWrapper = taskFactoryWrapper;
            _eventAggregator = eventAggregator;
            _dataImportManagementService = dataImportManagementService;
        }

        #region Execute

        public void Execute() {
            _taskFactoryWrapper.StartNewTaskWithLockedGuiAndContinueInGuiThread(StartTask, EndTask, Resources.ImportingMarkers);
        }

        private void EndTask() {
            RapidRangeObservableCollection<IMarkerController> markerControllers = _navigatorViewModelCore.MarkerControllers;
            // Inserts right after the anchor, so with the anchor at index 2 the imports start at
            // 3. With no anchor, IndexOf gave -1 and they start at 0.
            markerControllers.InsertRange(_insertAfterIndex + 1, _markerControllers);
            if (_markerControllerToRemove != null) {
                markerControllers.Remove(_markerControllerToRemove);
                // Removing the empty marker shifts every position, so numbering restarts at 0;
                // otherwise, in the example above, index 4 is passed, the one after the first
                // inserted marker.
                FixOrderingNumber(0, _navigatorViewModelCore.MarkerControllers);
            }
            else
                FixOrderingNumber(_insertAfterIndex + 2, _navigatorViewModelCore.MarkerControllers);
            _navigatorViewModelCore.SelectedMarkerControllers.ReplaceRange(_markerControllers);
            _navigatorViewModelCore.MarkerLengthChanged();

            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
            _navigatorViewModelCore.ScrollToMarkerController(_markerControllers.Last());
        }

        private void StartTask() {
            RapidRangeObservableCollection<IMarkerController> markerControllers = _navigatorViewModelCore.MarkerControllers;
            // This guard means a redo after Undo reuses the controllers built the first time, so
            // only EndTask's insertion runs again.
            if (_markerControllers != null)
                return;

            _markerControllers = new List<IMarkerController>();
            _insertAfterIndex = markerControllers.IndexOf(_markerControllerAfterWhichToInsert);

            int printerId = _navigatorViewModelCore.PrinterId;
            // The single-step wizard takes the document template; otherwise the template chosen in
            // SetCommandParameters is used.
            string template = _singleStepWizard ? _templateContent : _appropriateTemplate;
            TemplateInfo templateInfo = new TemplateInfo(template, _recreateMarkers, _singleStepWizard);
            foreach (IMarker marker in _dataImportManagementService.CreateMarkersFor(printerId, _navigatorViewModelCore.DocumentMedia, _insertAfterIndex, templateInfo, _rows.Cast<IDataRow>().ToList(), _settingsContext))
                _markerControllers.Add(_markerControllerFactory.CreateFor(marker, template, _navigatorViewModelCore.DocumentMedia, _navigatorViewModelCore, false));

            // Each new view model is refreshed in parallel before any of them is inserted into the
            // list.
            Parallel.ForEach(_markerControllers, m => m.ViewModel.Refresh(false));

            // The import replaces an existing marker only when the list holds exactly one marker
            // and that marker has no components.
            if (markerControllers.Count != 1)
                return;
            IMarkerController markerController = markerControllers.First();
            if (!markerController.ViewModel.GetComponentsModel().Any())
                _markerControllerToRemove = markerController;
        }

        #endregion

        #region Undo

        public void Undo() {
            _taskFactoryWrapper.StartNewTaskWithLockedGuiAndContinueInGuiThread(UndoTask, UndoEndTask, Resources.ImportingMarkers);
        }

        private void UndoEndTask() {
            RapidRangeObservableCollection<IMarkerController> markerControllers = _navigatorViewModelCore.MarkerControllers;
            // Selection goes back to the anchor, or stays empty if there was none.
            _navigatorViewModelCore.SelectedMarkerControllers.Clear();
            if (_markerControllerAfterWhichToInsert != null)
                _navigatorViewModelCore.SelectedMarkerControllers.Add(_markerControllerAfterWhichToInsert);

            // Each imported controller is told it was removed before it leaves the list.
            Parallel.ForEach(_markerControllers, mc => mc.WasRemoved());
            markerControllers.RemoveRange(_markerControllers);

            if (_markerControllerToRemove != null) {
                // The removed marker was the list's only entry before the import, so once the
                // imports leave, Add puts it back at index 0.
                markerControllers.Add(_markerControllerToRemove);
                FixOrderingNumber(0, _navigatorViewModelCore.MarkerControllers);
            }
            else
                FixOrderingNumber(_insertAfterIndex + 1, _navigatorViewModelCore.MarkerControllers);
            _navigatorViewModelCore.MarkerLengthChanged();
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }

        /// <summary>
        /// All undo work happens in UndoEndTask; _markerControllers is kept so that a redo can
        /// reinsert the same controllers.
        /// </summary>
        private void UndoTask() {}

        #endregion

        public void SetCommandParameters(INavigatorViewModelCore navigatorViewModel, IMarkerSettingsContextBase context, IList<DataRow> rows,
                                         bool singleStepWizard, string template) {
            _navigatorViewModelCore = navigatorViewModel;
            _settingsContext = context;
            _rows = rows;
            // This is null when nothing is selected, which makes StartTask insert at the top.
            _markerControllerAfterWhichToInsert = _navigatorViewModelCore.SelectedMarkerControllers.LastOrDefault();

            _singleStepWizard = singleStepWizard;
            // The document template serves the single-step wizard and is the fallback below.
            _templateContent = _navigatorViewModelCore.DocumentTemplateContent;

            // An explicit template wins and keeps the existing markers. Failing that, a single
            // selected marker with its own template lends that template. Otherwise the document
            // template is used and markers are recreated.
            if (!string.IsNullOrWhiteSpace(template)) {
                _recreateMarkers = false;
                _appropriateTemplate = template;
            }
            else {
                ObservableRangeCollection<IMarkerController> selectedMarkerControllers = _navigatorViewModelCore.SelectedMarkerControllers;
                if (selectedMarkerControllers.Count == 1) {
                    IMarkerController markerController = selectedMarkerControllers.First();
                    bool hasAssignedTemplate = markerController.ViewModel.CustomTemplate;
                    _appropriateTemplate = hasAssignedTemplate ? markerController.CurrentMarkerTemplateContent : _templateContent;
                    _recreateMarkers = !hasAssignedTemplate; //jeśli nie mamy dedykowanego szablonu dla markera to będziemy tworzyć nowe markery
                }
                else {
                    _appropriateTemplate = _templateContent;
                    _recreateMarkers = true;
                }
            }
        }
    }
}
