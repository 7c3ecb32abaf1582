/*
 * The first Execute calls TakeMarkers, which records the document template before and after and a
 * MarkerState snapshot for each marker it affects; every later Execute or Undo works from those
 * records only. Execute sets the new document template, applies it to the markers marked
 * ApplyTemplate and clears CustomTemplate on every recorded marker. Undo sets the old document
 * template back, reapplies each saved template and restores each saved flag. Both end in Done.
 * Action and NavigatorViewModel have to be set before the first Execute, since TakeMarkers reads
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Undoable exchange between marker templates and the document template. AsDocumentTemplate
    /// makes the layout of the selected marker the document template, and every marker that
    /// follows the document template takes it over. FromDocumentTemplate gives the selected marker,
    /// and All every selected marker with a template of its own, the document template back.
    /// Texts are kept by place.
    /// </summary>
    public class ChangeTemplate : ITrackableCommand
    {
        private readonly ISerializer _serializer;
        private readonly IMarkerViewModelFactory _markerViewModelFactory;
        private readonly IEventAggregator _eventAggregator;
        private IList<MarkerState> _changedMarkers;
        private string _previousDocumentTemplate;
        private string _documentTemplate;

        public ChangeTemplate(ISerializer serializer, IMarkerViewModelFactory markerViewModelFactory, IEventAggregator eventAggregator)
        {
            _serializer = serializer;
            _markerViewModelFactory = markerViewModelFactory;
            _eventAggregator = eventAggregator;
        }

        public ApplyTemplateMode Action { get; set; }

        public INavigatorViewModelCore NavigatorViewModel { get; set; }

        public void Execute()
        {
            // Markers are taken only once. Taking them again on a redo would record templates that
            // the previous Execute had already changed, and Undo would then restore the wrong
            // values.
            if (_changedMarkers == null)
            {
                TakeMarkers();
            }

            NavigatorViewModel.DocumentTemplateContent = _documentTemplate;
            foreach (var marker in _changedMarkers)
            {
                // The source marker under AsDocumentTemplate is recorded with ApplyTemplate false.
                // Its layout already is the new document template, so only its flag changes.
                if (marker.ApplyTemplate)
                {
                    MarkerTemplates.Apply(_markerViewModelFactory, marker.ViewModel, _documentTemplate, marker.Texts);
                }

                // Every recorded marker now follows the document template.
                marker.ViewModel.CustomTemplate = false;
            }

            Done();
        }

        public void Undo()
        {
            // Nothing was recorded, so there is nothing to restore.
            if (_changedMarkers == null)
            {
                return;
            }

            NavigatorViewModel.DocumentTemplateContent = _previousDocumentTemplate;
            foreach (var marker in _changedMarkers)
            {
                if (marker.ApplyTemplate)
                {
                    // The saved serialized template and the saved texts rebuild the marker's own
                    // earlier layout.
                    MarkerTemplates.Apply(_markerViewModelFactory, marker.ViewModel, marker.Template, marker.Texts);
                }

                marker.ViewModel.CustomTemplate = marker.CustomTemplate;
            }

            Done();
        }

        private void TakeMarkers()
        {
            _previousDocumentTemplate = NavigatorViewModel.DocumentTemplateContent;
            // FromDocumentTemplate and All keep the document template, so Execute writes the same
            // content back.
            _documentTemplate = _previousDocumentTemplate;
            var selected = NavigatorViewModel.SelectedMarkerControllers.Select(e => e.ViewModel).ToList();
            _changedMarkers = new List<MarkerState>();
            if (Action == ApplyTemplateMode.AsDocumentTemplate)
            {
                // First throws when nothing is selected, so AsDocumentTemplate needs at least one
                // selected marker.
                var source = selected.First();
                _documentTemplate = MarkerTemplates.CurrentTemplate(_serializer, source);
                _changedMarkers.Add(new MarkerState(source, _serializer, false));
                // Markers with a template of their own keep it. The source is left out because it
                // was recorded just above.
                foreach (var markerViewModel in NavigatorViewModel.MarkerControllers.Select(e => e.ViewModel)
                             .Where(e => e != source && !e.CustomTemplate))
                {
                    _changedMarkers.Add(new MarkerState(markerViewModel, _serializer, true));
                }

                return;
            }

            // Any mode other than All uses only the first selected marker. Markers that already
            // follow the document template are skipped, so the list can be empty, and Execute then
            // only runs Done.
            var markers = Action == ApplyTemplateMode.All ? selected : selected.Take(1);
            foreach (var markerViewModel in markers.Where(e => e.CustomTemplate))
            {
                _changedMarkers.Add(new MarkerState(markerViewModel, _serializer, true));
            }
        }

        /// <summary>
        /// The null template mode makes the template commands check again whether they can run.
        /// </summary>
        private void Done()
        {
            NavigatorViewModel.MarkerLengthChanged();
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
            _eventAggregator.GetEvent<SettingsChangedEvent<ApplyTemplateMode?>>().Publish(null);
        }

        /// <summary>
        /// A snapshot made in TakeMarkers before anything changes. Undo uses it to rebuild the
        /// marker with its earlier template, texts and flag.
        /// </summary>
        private class MarkerState
        {
            public MarkerState(IMarkerViewModel viewModel, ISerializer serializer, bool applyTemplate)
            {
                ViewModel = viewModel;
                ApplyTemplate = applyTemplate;
                CustomTemplate = viewModel.CustomTemplate;
                Template = MarkerTemplates.CurrentTemplate(serializer, viewModel);
                Texts = MarkerTemplates.Texts(viewModel);
            }

            public IMarkerViewModel ViewModel { get; }

            public bool ApplyTemplate { get; }

            public bool CustomTemplate { get; }

            public string Template { get; }

            public IList<ITextViewModel> Texts { get; }
        }
    }
}
