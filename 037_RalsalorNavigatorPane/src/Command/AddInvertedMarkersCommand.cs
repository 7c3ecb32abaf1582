/*
 * Keeps each selected marker and inserts after it a copy whose texts are inverted. The inversion
 * logic is borrowed from a private InverseMarkerCommand that is built and initialized in
 * Initialize but never executed here. Only its InvertedComponents and Invert are called.
 * CreateMarkerControllers builds the copies, and the base class inserts them and takes them out
 * again on undo. Initialize must run before the command executes, because Navigator and the
 * inversion helper are null until then.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable inversion that keeps the selected markers and inserts after them a copy of each
    /// with its texts inverted as InverseMarkerCommand would invert them.
    /// </summary>
    public class AddInvertedMarkersCommand : InsertMarkersCommandBase, IAddInvertedMarkersCommand
    {
        private readonly ITextViewModelInversionService _inversionService;
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly ISerializer _serializer;
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModel _navigatorViewModel;
        /// <summary>
        /// Used only as a source of inversion helpers; its own Execute and Undo are not called
        /// here.
        /// </summary>
        private InverseMarkerCommand _inversion;

        public AddInvertedMarkersCommand(ITextViewModelInversionService inversionService, IMarkerControllerFactory markerControllerFactory,
            ISerializer serializer, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _inversionService = inversionService;
            _markerControllerFactory = markerControllerFactory;
            _serializer = serializer;
            _eventAggregator = eventAggregator;
        }

        protected override INavigatorViewModelCore Navigator => _navigatorViewModel;

        public void Initialize(INavigatorViewModel navigatorViewModel, IGridComponentViewModel gridComponentViewModel,
            InverseMarkerContentEventArgs inverseMarkerContentEventArgs)
        {
            _navigatorViewModel = navigatorViewModel;
            // A new instance on each Initialize, so reusing the command for new arguments drops
            // the previous inversion state.
            _inversion = new InverseMarkerCommand(_inversionService, _eventAggregator);
            _inversion.Initialize(navigatorViewModel, gridComponentViewModel, inverseMarkerContentEventArgs);
        }

        protected override IList<IMarkerController> CreateMarkerControllers(int insertIndex)
        {
            var controllers = new List<IMarkerController>();
            // Ordering by OrderingNumber creates the copies in document order. ToList takes a
            // snapshot of the selection, so changes to the selection during the loop do not affect
            // it.
            foreach (var source in _navigatorViewModel.SelectedMarkerControllers.OrderBy(e => e.ViewModel.OrderingNumber).ToList())
            {
                // The copy is built from the source and the source marker itself is not changed.
                var marker = MarkerCopies.CopyOf(source);
                // Components without a text model are skipped and keep, in the copy, the text they
                // had in the source.
                foreach (var component in _inversion.InvertedComponents(source.ViewModel.ComponentsViewModel).Where(e => e.Model != null))
                {
                    var inverted = _inversion.Invert(component.Model);
                    // The settings are cast to IGridComponentSettings to get the component id;
                    // settings of another type throw InvalidCastException here.
                    MarkerCopies.SetText(_serializer, marker, ((IGridComponentSettings)component.Settings).Id, inverted.JoinedValue, inverted.Metadata);
                }

                controllers.Add(_markerControllerFactory.CreateFor(marker, _navigatorViewModel.DocumentTemplateContent, _navigatorViewModel.DocumentMedia, _navigatorViewModel));
            }

            return controllers;
        }
    }
}
