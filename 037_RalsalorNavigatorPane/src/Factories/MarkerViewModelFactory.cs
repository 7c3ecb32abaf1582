/*
 * Builds marker view models and fills each one with component view models read from a serialized
 * template string. CreateFor constructs a MarkerViewModel, picks a template and hands off to
 * ApplyTemplate. ApplyTemplate decides once whether frames should be resized, deserializes the
 * template into component settings and maps each entry through CreateComponentViewModelFor. Each
 * component gets its settings and parent view model, and then, depending on its settings type, a
 * frame width, a marking document, or a text model built from the marker's data entry with the
 * matching id.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.NavigatorPane.ViewModels;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Factories
{
    public class MarkerViewModelFactory : IMarkerViewModelFactory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IValidationService _validationService;
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IDispatcherWrapper _dispatcherWrapper;
        private readonly ISerializer _serializer;
        private readonly IMarkerComponentsFactory _markerComponentsFactory;

        public MarkerViewModelFactory(ISerializer serializer,
            IMarkerComponentsFactory markerComponentsFactory,
            IEventAggregator eventAggregator,
            IValidationService validationService,
            INavigatorManagementService navigatorManagementService,
            IDispatcherWrapper dispatcherWrapper
            )
        {
            _serializer = serializer;
            _markerComponentsFactory = markerComponentsFactory;
            _eventAggregator = eventAggregator;
            _validationService = validationService;
            _navigatorManagementService = navigatorManagementService;
            _dispatcherWrapper = dispatcherWrapper;
        }

        public IMarkerViewModel CreateFor(IMarker marker, string documentTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings)
        {
            var markerViewModel = new MarkerViewModel(marker, media, markerListWithSettings, _eventAggregator, _validationService, _navigatorManagementService, _dispatcherWrapper);
            // The marker's own template wins. If it has no template, or the template has no
            // content, the document-wide template is used.
            string markerTemplate = marker.MarkerTemplate?.Content ?? documentTemplate;
            ApplyTemplate(marker, markerTemplate, markerViewModel);
            return markerViewModel;
        }

        public void ApplyTemplate(IMarker marker, string markerTemplate, IMarkerViewModel markerViewModel)
        {
            // Computed once per template and passed to every component, but only frame settings
            // read it.
            var updateFrame =
                _navigatorManagementService.CanChangeOrientation(markerViewModel.PrinterId,
                    markerViewModel.Media.MediaDimension);
            var settings = _serializer.Deserialize<List<IComponentSettings>>(markerTemplate);
            var components = settings.Select(e => CreateComponentViewModelFor(e, marker, markerViewModel, updateFrame)).ToList();
            // The component list is built with ToList before Clear runs. A template that fails to
            // deserialize therefore throws before the existing components are removed, and
            // reapplying a template replaces the list rather than appending to it.
            markerViewModel.ComponentsViewModel.Clear();
            markerViewModel.ComponentsViewModel.AddRange(components);
        }

        public IComponentViewModel CreateComponentViewModelFor(IComponentSettings settings, IMarker marker,
            IMarkerViewModel markerViewModel, bool updateFrame)
        {
            var component = _markerComponentsFactory.CreateFor(settings);
            component.Settings = settings;
            component.MarkerViewModel = markerViewModel;
            switch (settings)
            {
                // The early return happens only when updateFrame is true; otherwise a frame falls
                // through to the checks below. The cast to decimal comes before the division, so a
                // width of 250 gives about 20.83 rather than 20.
                case IFrameSettings frameSettings when updateFrame:
                    frameSettings.Width = (decimal)markerViewModel.Width / 12;
                    return component;
            }

            // Components whose settings are not grid settings return with only Settings and
            // MarkerViewModel assigned, and no Model.
            if (!(settings is IGridComponentSettings gridSettings))
            {
                return component;
            }

            if (component is IVariableSequenceComponentViewModel variableSequenceComponentViewModel &&
                component.Settings is IComponentDataSourceSettings componentDataSourceSettings &&
                componentDataSourceSettings.DataSource is IComponentVariableDataSource)
            {
                // When the marker has no marking document, the first entry in the selectable
                // markers list supplies one. If that list is empty, or any link in the chain is
                // null, Init receives null.
                var markingDocument = marker.MarkingDocument ??
                                      markerViewModel.SelectableMarkersList.MarkerControllers.FirstOrDefault()
                                          ?.ViewModel?.Marker?.MarkingDocument;
                variableSequenceComponentViewModel.Init(markingDocument);
            }

            // Matches on the grid id; with duplicate keys the first entry is used. With no match,
            // content is null and metadata stays empty.
            var markerData = marker.Data.FirstOrDefault(e => e.Key == gridSettings.Id);
            var content = markerData?.Value;
            var metadata = new List<ITextMetadata>();
            // Metadata is parsed only when it is present and the component supports it; otherwise
            // an empty list is passed.
            if (!string.IsNullOrEmpty(markerData?.MetaData) && component.IsMetadataSupported)
            {
                metadata = _serializer.Deserialize<List<ITextMetadata>>(markerData.MetaData);
            }
            // Every grid component gets a Model, even when the marker holds no data for its id.
            component.Model = new TextViewModel(content, metadata) { Id = gridSettings.Id };
            return component;
        }
    }
}
