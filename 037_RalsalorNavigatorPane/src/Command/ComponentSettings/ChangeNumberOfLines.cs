/*
 * Carries out an undoable change of the number of text lines of the selected markers. On the first
 * Execute it takes a snapshot of each marker whose line count Action would change: its old and new
 * templates, its texts, its custom-template flag and both line counts. Execute and Undo then
 * reapply the new or old template from that snapshot, with the same texts. SetNavigatorViewModel
 * and Action must be set before the first Execute, because changes to either after that point are
 * ignored. Each run ends by asking the navigator to recompute the marker length and by publishing
 * the validation and line-count events.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Events;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Undoable change of the number of text lines (one to three) of the selected markers. Each
    /// changed marker gets the printer's default layout with the new number of lines as its own
    /// template; its texts stay in their lines, the text of a removed last line is dropped. Markers
    /// whose line count does not allow the action stay as they are.
    /// </summary>
    public class ChangeNumberOfLines : ITrackableCommand
    {
        /// <summary>
        /// This cap is used only by AddLine. The fixed actions name their counts directly.
        /// </summary>
        private const int MaxLines = 3;

        private readonly ISerializer _serializer;
        private readonly IMarkerViewModelFactory _markerViewModelFactory;
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModelCore _navigatorViewModel;
        /// <summary>
        /// Null until the first Execute. After that it is a fixed list, which redo reuses.
        /// </summary>
        private IList<MarkerLines> _changedMarkers;

        public ChangeNumberOfLines(ISerializer serializer, IMarkerViewModelFactory markerViewModelFactory,
            INavigatorManagementService navigatorManagementService, IEventAggregator eventAggregator)
        {
            _serializer = serializer;
            _markerViewModelFactory = markerViewModelFactory;
            _navigatorManagementService = navigatorManagementService;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Read only once, inside TakeMarkers. Setting it after the first Execute has no effect.
        /// </summary>
        public LinesOfTextActions Action { get; set; }

        public void SetNavigatorViewModel(INavigatorViewModelCore navigatorViewModel)
        {
            _navigatorViewModel = navigatorViewModel;
        }

        public void Execute()
        {
            // Only the first run selects the markers. Later runs redo the same markers, even if
            // the selection has changed.
            if (_changedMarkers == null)
            {
                TakeMarkers();
            }

            foreach (var marker in _changedMarkers)
            {
                // The texts captured at snapshot time are applied again, so they land in their
                // lines under the new template.
                MarkerTemplates.Apply(_markerViewModelFactory, marker.ViewModel, marker.NewTemplate, marker.Texts);
                // The marker now keeps its own template. Undo restores the flag it had before.
                marker.ViewModel.CustomTemplate = true;
            }

            // The event reports the largest new line count, for example 3 when markers change to 2
            // and 3 lines.
            Done(_changedMarkers.Select(e => e.NewLines));
        }

        public void Undo()
        {
            // An Undo before any Execute has no snapshot, so it does nothing.
            if (_changedMarkers == null)
            {
                return;
            }

            foreach (var marker in _changedMarkers)
            {
                MarkerTemplates.Apply(_markerViewModelFactory, marker.ViewModel, marker.OldTemplate, marker.Texts);
                // The recorded flag is restored, instead of setting it to false.
                marker.ViewModel.CustomTemplate = marker.CustomTemplate;
            }

            // Even when no marker changed, Done still runs and publishes 0 lines.
            Done(_changedMarkers.Select(e => e.OldLines));
        }

        /// <summary>
        /// The number of text lines after the action; the count itself when the action does not
        /// apply to it. Example: AddLine on 2 lines gives 3, on 3 lines it gives 3.
        /// </summary>
        public static int LinesAfter(LinesOfTextActions action, int lines)
        {
            switch (action)
            {
                // The fixed actions apply only to their exact starting count: OneToTwoLines on 3
                // lines gives 3, so that marker is skipped.
                case LinesOfTextActions.OneToTwoLines when lines == 1:
                    return 2;
                case LinesOfTextActions.TwoToThreeLines when lines == 2:
                    return 3;
                // AddLine stops at MaxLines. A marker with 0 text boxes gets 1.
                case LinesOfTextActions.AddLine when lines < MaxLines:
                    return lines + 1;
                case LinesOfTextActions.TwoToOneLine when lines == 2:
                    return 1;
                case LinesOfTextActions.ThreeToTwoLines when lines == 3:
                    return 2;
                // RemoveLine never goes below 1 line.
                case LinesOfTextActions.RemoveLine when lines > 1:
                    return lines - 1;
                default:
                    return lines;
            }
        }

        private void TakeMarkers()
        {
            _changedMarkers = new List<MarkerLines>();
            // Markers without a view model are skipped.
            foreach (var markerViewModel in _navigatorViewModel.SelectedMarkerControllers.Select(e => e.ViewModel).Where(e => e != null))
            {
                var settings = markerViewModel.GetComponentsSettings();
                // The line count is the number of text-box components in the marker.
                var lines = settings.OfType<ITextBoxSettings>().Count();
                var newLines = LinesAfter(Action, lines);
                // An unchanged count means the action does not apply, and that marker is left out
                // of the snapshot.
                if (newLines == lines)
                {
                    continue;
                }

                // A marker counts as double-sided when any of its components is a double-sided
                // frame.
                var isDoubleSide = settings.OfType<IDoubleSideFrameSettings>().Any();
                // The new template is the printer's default for the current media, built for the
                // new line count and the double-side flag.
                var newTemplate = _navigatorManagementService.DefaultDocumentTemplate(_navigatorViewModel.PrinterId,
                    _navigatorViewModel.DocumentMedia.Id, new LayoutGridModel(newLines, 1, 1, 1, isDoubleSide), false);
                _changedMarkers.Add(new MarkerLines
                {
                    ViewModel = markerViewModel,
                    OldTemplate = MarkerTemplates.CurrentTemplate(_serializer, markerViewModel),
                    NewTemplate = newTemplate,
                    Texts = MarkerTemplates.Texts(markerViewModel),
                    CustomTemplate = markerViewModel.CustomTemplate,
                    OldLines = lines,
                    NewLines = newLines
                });
            }
        }

        private void Done(IEnumerable<int> lines)
        {
            _navigatorViewModel.MarkerLengthChanged();
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
            // With no changed markers, DefaultIfEmpty turns the empty sequence into 0 so that Max
            // does not throw.
            _eventAggregator.GetEvent<LinesNumberChangedEvent>().Publish(lines.DefaultIfEmpty(0).Max());
        }

        /// <summary>
        /// Holds one marker's snapshot, taken once and used by both Execute and Undo.
        /// </summary>
        private class MarkerLines
        {
            public IMarkerViewModel ViewModel { get; set; }
            public string OldTemplate { get; set; }
            public string NewTemplate { get; set; }
            public IList<ITextViewModel> Texts { get; set; }
            public bool CustomTemplate { get; set; }
            public int OldLines { get; set; }
            public int NewLines { get; set; }
        }
    }
}
