/*
 * Moves the opened document to another media. The first Execute captures the source and target
 * media, the template, the orientation and the media change services that support this printer and
 * pair. Redo reuses that captured state. Each service rebuilds the template and updates the
 * components. ApplyMedia then stores the media id, publishes ChangedMediaEvent, fits every marker
 * to the new size and asks for new validation. Undo lets each service roll back, restores the
 * saved template and orientation, and applies the source media the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable change of the media of the opened document. The media change services of the
    /// printer that support the pair of media rebuild the template and the components; media on
    /// which the markers cannot turn get the horizontal orientation. The navigator and the markers
    /// follow ChangedMediaEvent, and the printer connector fits each marker to the new size.
    /// </summary>
    public class ChangeMediaCommand : IChangeMediaCommand
    {
        private readonly IMediaRepository _mediaRepository;
        private readonly IMediaChangeService[] _mediaChangeServices;
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModelCore _navigatorViewModel;
        private int _mediaId;
        /// <summary>
        /// When false, Execute forces the horizontal orientation; undo restores the saved one.
        /// </summary>
        private bool _supportsMarkerOrientationChange;
        private IMedia _source;
        private IMedia _target;
        private string _previousTemplate;
        private MarkerOrientation _previousOrientation;
        private IList<IMediaChangeService> _services;

        public ChangeMediaCommand(IMediaRepository mediaRepository, IMediaChangeService[] mediaChangeServices,
            INavigatorManagementService navigatorManagementService, IEventAggregator eventAggregator)
        {
            _mediaRepository = mediaRepository;
            _mediaChangeServices = mediaChangeServices;
            _navigatorManagementService = navigatorManagementService;
            _eventAggregator = eventAggregator;
        }

        public void ApplyParameters(INavigatorViewModelCore navigatorViewModelCore, int mediaId, bool supportsMarkerOrientationChange)
        {
            _navigatorViewModel = navigatorViewModelCore;
            _mediaId = mediaId;
            _supportsMarkerOrientationChange = supportsMarkerOrientationChange;
        }

        public void Execute()
        {
            // State is captured only on the first Execute, so redo after undo applies the same
            // source, target and services rather than re-reading the document.
            if (_services == null)
            {
                _source = _navigatorViewModel.DocumentMedia;
                _target = _mediaRepository.GetById(_mediaId);
                _previousTemplate = _navigatorViewModel.DocumentTemplateContent;
                _previousOrientation = _navigatorViewModel.DocumentSettings.MarkerOrientation;
                // With no matching service the template and components are left as they are, but
                // the media id still changes and the events are still published.
                _services = _mediaChangeServices.Where(e => e.IsSupported(_navigatorViewModel.PrinterId, _source, _target)).ToList();
            }

            foreach (var service in _services)
            {
                // Each service writes the template property in turn, so with several services the
                // last result is kept. A later service receives the navigator after earlier ones
                // have already changed it.
                _navigatorViewModel.DocumentTemplateContent = service.GenerateTemplate(_source, _target, _navigatorViewModel);
                service.UpdateComponents(_source, _target, _navigatorViewModel);
            }

            // Runs after the services, so the forced horizontal orientation overrides anything a
            // service set.
            if (!_supportsMarkerOrientationChange)
            {
                _navigatorViewModel.DocumentSettings.MarkerOrientation = MarkerOrientation.Horizontal;
            }

            ApplyMedia(_target);
        }

        public void Undo()
        {
            // Undo before any Execute does nothing, because nothing was captured.
            if (_services == null)
            {
                return;
            }

            // Services are undone in the order they were applied, not in reverse.
            foreach (var service in _services)
            {
                service.Undo(_source, _target, _navigatorViewModel);
            }

            // Template and orientation are restored after the service undo, so the saved values
            // win over anything a service's Undo writes.
            _navigatorViewModel.DocumentTemplateContent = _previousTemplate;
            _navigatorViewModel.DocumentSettings.MarkerOrientation = _previousOrientation;
            ApplyMedia(_source);
        }

        /// <summary>
        /// Shared by Execute and Undo. The media id is stored before ChangedMediaEvent is
        /// published, and markers are resized only after the event.
        /// </summary>
        private void ApplyMedia(IMedia media)
        {
            var document = _navigatorViewModel.OpenedDocument;
            document.MediaId = media.Id;
            _eventAggregator.GetEvent<ChangedMediaEvent>().Publish(new ChangedMediaData(document.Id, media));
            foreach (var markerViewModel in _navigatorViewModel.MarkerControllers.Select(e => e.ViewModel).ToList())
            {
                _navigatorManagementService.OnMediaSizeChanged(_navigatorViewModel.PrinterId, markerViewModel);
            }

            _navigatorViewModel.MarkerLengthChanged();
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }
    }
}
