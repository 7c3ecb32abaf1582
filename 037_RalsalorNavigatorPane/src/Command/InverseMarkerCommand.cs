/*
 * Inverts, undoably, the texts of text box components in the selected markers of a navigator.
 * Initialize must run first: it stores the navigator, the focused grid component and the inversion
 * arguments that Execute reads. The first Execute builds a list of component, original text and
 * inverted text for each affected component and assigns the inverted texts. Later Execute calls
 * reuse that list, and Undo puts the originals back. Both end in Refresh, which redraws each
 * touched marker once and publishes ValidationInfosChangedEvent.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;
using IComponentTextDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentTextDataSource;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable inversion of marker texts in place: the text around the chosen occurrence of the
    /// indicator changes sides. The focused component is inverted when it belongs to a selected
    /// marker; otherwise all text lines of the selected markers whose text is not fixed.
    /// </summary>
    public class InverseMarkerCommand : IInverseMarkerCommand
    {
        private readonly ITextViewModelInversionService _inversionService;
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModel _navigatorViewModel;
        private IGridComponentViewModel _gridComponentViewModel;
        /// <summary>
        /// The indicator, occurrence and option here are passed to the inversion service for every
        /// text.
        /// </summary>
        private InverseMarkerContentEventArgs _args;
        /// <summary>
        /// Null until the first Execute; once set, it fixes which components and texts the command
        /// swaps, even if the selection changes later.
        /// </summary>
        private IList<InvertedText> _texts;

        public InverseMarkerCommand(ITextViewModelInversionService inversionService, IEventAggregator eventAggregator)
        {
            _inversionService = inversionService;
            _eventAggregator = eventAggregator;
        }

        public void Initialize(INavigatorViewModel navigatorViewModel, IGridComponentViewModel gridComponentViewModel,
            InverseMarkerContentEventArgs inverseMarkerContentEventArgs)
        {
            _navigatorViewModel = navigatorViewModel;
            _gridComponentViewModel = gridComponentViewModel;
            _args = inverseMarkerContentEventArgs;
        }

        public void Execute()
        {
            // A redo reuses the cached texts, so the same inverted instances come back and the
            // service is not called again.
            if (_texts == null)
            {
                // Each selected marker is handled on its own. In a marker holding the focused text
                // box only that box is inverted; in the other markers every text box without fixed
                // text is inverted. Boxes with no text are skipped.
                _texts = _navigatorViewModel.SelectedMarkerControllers
                    .SelectMany(e => InvertedComponents(e.ViewModel.ComponentsViewModel))
                    .Where(e => e.Model != null)
                    .Select(e => new InvertedText(e, e.Model, Invert(e.Model)))
                    .ToList();
            }

            foreach (var text in _texts)
            {
                text.Component.Model = text.Inverted;
            }

            Refresh();
        }

        public void Undo()
        {
            // An Undo before any Execute has nothing to restore, so it returns before Refresh,
            // which reads the list.
            if (_texts == null)
            {
                return;
            }

            foreach (var text in _texts)
            {
                text.Component.Model = text.Original;
            }

            Refresh();
        }

        /// <summary>
        /// The components of one marker that are inverted.
        /// </summary>
        internal IEnumerable<ITextBoxComponentViewModel> InvertedComponents(IEnumerable<IComponentViewModel> components)
        {
            var textBoxes = components.OfType<ITextBoxComponentViewModel>().ToList();
            // The focused box counts only when it is one of this marker's text boxes; it is then
            // inverted alone, even when its text is fixed.
            if (_gridComponentViewModel is ITextBoxComponentViewModel focused && textBoxes.Contains(focused))
            {
                return new[] { focused };
            }

            // A box is left out only when its settings are ITextBoxSettings whose data source is
            // an IComponentTextDataSource with IsFixed set; any other settings keep it.
            return textBoxes.Where(e => !(e.Settings is ITextBoxSettings settings && settings.DataSource is IComponentTextDataSource dataSource && dataSource.IsFixed));
        }

        /// <summary>
        /// The inverted text keeps the id of the text it comes from.
        /// </summary>
        internal ITextViewModel Invert(ITextViewModel text)
        {
            var inverted = _inversionService.Inverse(text, _args.Indicator, _args.Occurrence, _args.InversionIndicatorOption);
            // When the service hands back the same instance, the id is already right; only a new
            // instance takes the original's id, so the inverted text carries the id of the text it
            // replaces.
            if (!ReferenceEquals(inverted, text))
            {
                inverted.Id = text.Id;
            }

            return inverted;
        }

        private void Refresh()
        {
            // Distinct refreshes a marker once, even when several of its components changed.
            foreach (var markerViewModel in _texts.Select(e => e.Component.MarkerViewModel).Distinct().ToList())
            {
                markerViewModel.Refresh(false);
            }

            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }

        /// <summary>
        /// Pairs a component with both of its texts, so Execute and Undo only swap models.
        /// </summary>
        private class InvertedText
        {
            public InvertedText(ITextBoxComponentViewModel component, ITextViewModel original, ITextViewModel inverted)
            {
                Component = component;
                Original = original;
                Inverted = inverted;
            }

            public ITextBoxComponentViewModel Component { get; }
            public ITextViewModel Original { get; }
            public ITextViewModel Inverted { get; }
        }
    }
}
