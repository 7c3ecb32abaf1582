using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.ViewModels;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable insertion of the rows of the advanced sequence designer as markers after the
    /// selected marker: each row is a copy of that marker whose editable components, in order,
    /// take the row's cells. A document holding only an empty marker gets the rows in its place.
    /// </summary>
    public class AddAdvancedSequenceCommand : InsertMarkersCommandBase, IAddAdvancedSequenceCommand
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly ISerializer _serializer;
        private INavigatorViewModelCore _navigator;
        private IList<DataRow> _rows;

        public AddAdvancedSequenceCommand(IMarkerControllerFactory markerControllerFactory, ISerializer serializer, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _markerControllerFactory = markerControllerFactory;
            _serializer = serializer;
        }

        protected override INavigatorViewModelCore Navigator => _navigator;

        protected override bool ReplacesEmptyMarker => true;

        public void SetCommandParameters(INavigatorViewModelCore viewModel, IList<DataRow> sequenceItems)
        {
            _navigator = viewModel;
            // The rows are copied, so later edits in the designer do not change the command.
            _rows = sequenceItems.ToList();
        }

        protected override IList<IMarkerController> CreateMarkerControllers(int insertIndex)
        {
            var source = _navigator.SelectedMarkerControllers.FirstOrDefault() ?? _navigator.MarkerControllers.LastOrDefault();
            var controllers = new List<IMarkerController>();
            if (source == null)
            {
                return controllers;
            }

            var keys = source.ViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>()
                .Select(e => (e.Settings as IGridComponentSettings)?.Id)
                .ToList();
            foreach (var row in _rows)
            {
                var marker = MarkerCopies.CopyOf(source);
                for (var i = 0; i < keys.Count && i < row.Data.Count; i++)
                {
                    if (keys[i] != null)
                    {
                        MarkerCopies.SetText(_serializer, marker, keys[i].Value, row.Data[i].Text, row.Data[i].Metadata);
                    }
                }

                controllers.Add(_markerControllerFactory.CreateFor(marker, _navigator.DocumentTemplateContent, _navigator.DocumentMedia, _navigator));
            }

            return controllers;
        }
    }
}
