/*
 * Supplies the marker-making step for the insertion base. CreateMarkerControllers builds one
 * Marker entity and wraps it in a controller, and MarkersInserted starts editing after the base
 * has inserted and selected it. ViewModel has to be set before the first Execute, because both
 * Navigator and the new marker read it.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable creation of one empty marker after the selection. The marker follows the document
    /// template, or gets TemplateContent as its own layout when that is set; editing starts in its
    /// first component.
    /// </summary>
    public class CreateMarkerCommand : InsertMarkersCommandBase, ICreateMarkerCommand
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;

        public CreateMarkerCommand(IMarkerControllerFactory markerControllerFactory, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _markerControllerFactory = markerControllerFactory;
        }

        public INavigatorViewModel ViewModel { get; set; }

        public string TemplateContent { get; set; }

        protected override INavigatorViewModelCore Navigator => ViewModel;

        protected override IList<IMarkerController> CreateMarkerControllers(int insertIndex)
        {
            // OrderingNumber is one-based. Insertion at index 2 gives number 3, and the base calls
            // FixOrderingNumber over the whole list once the marker is in.
            var marker = new Marker
            {
                OrderingNumber = insertIndex + 1,
                NumberOfCopies = 1,
                MarkingDocument = ViewModel.OpenedDocument,
                MarkerTemplate = TemplateContent == null ? null : new MarkerTemplate { Content = TemplateContent }
            };
            return new List<IMarkerController>
            {
                _markerControllerFactory.CreateFor(marker, ViewModel.DocumentTemplateContent, ViewModel.DocumentMedia, ViewModel)
            };
        }

        protected override void MarkersInserted(IList<IMarkerController> controllers)
        {
            // The list holds exactly one controller. This runs on every Execute, so a redo starts
            // editing again.
            controllers.First().ViewModel.StartEdit.Execute();
        }
    }
}
