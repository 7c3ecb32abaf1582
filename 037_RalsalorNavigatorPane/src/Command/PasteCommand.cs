/*
 * Builds the marker controllers that a paste inserts through InsertMarkersCommandBase.
 * SetFromClipboard must be called first, since CreateMarkerControllers reads the stored clipboard
 * data and document template. Each call deserializes the copied markers anew, so every call yields
 * new marker instances.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable paste of copied markers after the selection. A pasted marker that followed the
    /// document template of the copied document keeps that layout as its own when the target
    /// document has another template.
    /// </summary>
    public class PasteCommand : InsertMarkersCommandBase, IPasteCommand
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly ISerializer _serializer;
        private IMarkersClipboard _data;
        private string _documentTemplate;

        public PasteCommand(IMarkerControllerFactory markerControllerFactory, ISerializer serializer, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _markerControllerFactory = markerControllerFactory;
            _serializer = serializer;
        }

        public INavigatorViewModel ViewModel { get; set; }

        public string TemplateContent { get; set; }

        protected override INavigatorViewModelCore Navigator => ViewModel;

        protected override bool ReplacesEmptyMarker => true;

        public void SetFromClipboard(IMarkersClipboard data, string documentTemplate)
        {
            _data = data;
            _documentTemplate = documentTemplate;
        }

        protected override IList<IMarkerController> CreateMarkerControllers(int insertIndex)
        {
            var markers = _serializer.Deserialize<List<IMarker>>(_data.CopiedMarkers);
            var controllers = new List<IMarkerController>();
            foreach (var marker in markers)
            {
                // The copied id is cleared, so a pasted marker does not carry the id of the marker
                // it came from, and the marker is moved to the opened document.
                marker.Id = 0;
                marker.MarkingDocument = ViewModel.OpenedDocument;
                // For example, a marker copied without its own template from a document with
                // template A gets A as its own template when pasted into a document with template
                // B. Pasted into a document with A, it stays without one. A marker that had its
                // own template keeps it.
                if (marker.MarkerTemplate == null && _data.DocumentTemplate != _documentTemplate)
                {
                    marker.MarkerTemplate = new MarkerTemplate { Content = _data.DocumentTemplate };
                }

                // Each controller is built against the target document's template and media.
                controllers.Add(_markerControllerFactory.CreateFor(marker, _documentTemplate, ViewModel.DocumentMedia, ViewModel));
            }

            return controllers;
        }
    }
}
