/*
 * Builds marker controllers. For each marker it gets a view model from the marker view model
 * factory and attaches it to a controller from the injected delegate. The document overload
 * creates every controller with refreshing deferred. It then stores an auto size, calculated from
 * the view models whose frame has zero width, on the marker list settings. Finally it refreshes
 * all view models in parallel. The single-marker overload refreshes straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;

using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;


namespace Ralsalor.NavigatorPane.Factories
{
    public class MarkerControllerFactory : IMarkerControllerFactory
    {
        #region Fields

        private readonly IMarkerViewModelFactory _markerViewModelFactory;

        private readonly Func<IMarkerController> _createController;

        private readonly INavigatorManagementService _navigatorManagementService;

        #endregion Fields


        public MarkerControllerFactory(IMarkerViewModelFactory markerViewModelFactory, 
            Func<IMarkerController> createMarkerController,
            INavigatorManagementService navigatorManagementService)
        {
            _markerViewModelFactory = markerViewModelFactory;
            _createController = createMarkerController;
            _navigatorManagementService = navigatorManagementService;
        }


        #region IMarkerControllerFactory Implementation

        public IList<IMarkerController> CreateFor(IMarkingDocument document, IMedia media, IMarkerListWithSettings markerListWithSettings)
        {
            // The refresh flag is false here, so no view model refreshes before AutoSize is set.
            var controllers = document.Markers.
                Select(e => CreateFor(e, document.MarkerTemplate.Content, media, markerListWithSettings, false)).
                ToList();

            // Single() throws unless each view model's component settings hold exactly one frame.
            // Only frames with Width 0 count towards the default auto size.
            var viewModels = controllers.Select(e => e.ViewModel).Where(e => e.GetComponentsSettings().OfType<IFrameSettings>().Single().Width == 0).ToList();
            markerListWithSettings.AutoSize = _navigatorManagementService.CalculateDefaultAutoSizeFor(document.DeviceId, viewModels);

            // The refreshes run concurrently on the thread pool, so a view model's Refresh must
            // not rely on another marker's refresh having finished.
            Parallel.ForEach(controllers, controller => controller.ViewModel.Refresh(false, false));

            // This applies to an unsaved document (Id 0) holding one marker with no components;
            // with a count of 1, Last() is that same controller.
            if (document.Id == 0 && controllers.Count is 1 && controllers[0].ViewModel.GetComponentsModel().Count is 0)
            {
                controllers.Last().NewViewAvailable(1);
            }

            return controllers;
        }

        public IMarkerController CreateFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings)
        {
            return CreateFor(marker, markerTemplate, media, markerListWithSettings, true);
        }

        /// <summary>
        /// Callers pass false when they want to refresh later, as the document overload does in its
        /// parallel pass.
        /// </summary>
        public IMarkerController CreateFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, bool refresh)
        {
            var viewModel = _markerViewModelFactory.CreateFor(marker, markerTemplate, media, markerListWithSettings);
            if (refresh)
            {
                viewModel.Refresh(false);
            }

            var controller = _createController();
            controller.ViewModel = viewModel;

            return controller;
        }

        #endregion IMarkerControllerFactory Implementation
    }
}
