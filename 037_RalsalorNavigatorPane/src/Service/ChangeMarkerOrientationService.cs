/*
 * Exposes a command that switches the marker orientation of the current navigator document by way
 * of the undo/redo pipeline. The service learns the document from NavigatorViewModelCreatedEvent
 * and stores it under a lock. It then publishes that document's orientation as a settings change
 * and asks bound controls to re-check whether the command can run. Execution builds a fresh
 * command from the factory and publishes it through RunUndoRedoCommandEvent instead of changing
 * settings directly.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using Ralsalor.Core.Events;
using System;
using Ralsalor.NavigatorPane.Command;

namespace Ralsalor.NavigatorPane.Service
{
    /// <summary>
    /// Сервис для изменения ориентации маркировщика
    /// </summary>
    public class ChangeMarkerOrientationService : IChangeMarkerOrientationService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigatorManagementService _navigatorManagementService;
        /// <summary>
        /// The factory is called once per execution, so each undo/redo entry gets its own command
        /// instance.
        /// </summary>
        private readonly Func<IChangeMarkerOrientationCommand> _changeOrientationCommand;
        /// <summary>
        /// Only OnNavigatorViewModelCreated sets this; it stays null until then, which keeps the
        /// command disabled.
        /// </summary>
        private INavigatorViewModelCore _navigatorViewModelCore;
        private readonly DelegateCommand<MarkerOrientation?> _changeOrientationCommandInstance;
        private readonly object _lockObject = new object();


        public ChangeMarkerOrientationService(IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService,
            Func<IChangeMarkerOrientationCommand> changeOrientationCommand)
        {
            _eventAggregator = eventAggregator;
            _navigatorManagementService = navigatorManagementService;
            _changeOrientationCommand = changeOrientationCommand;

            // Subscribed in the constructor so that every later creation event replaces the stored
            // document.
            _eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(OnNavigatorViewModelCreated);

            _changeOrientationCommandInstance = new DelegateCommand<MarkerOrientation?>(
                ChangeOrientationCommandExecute,
                ChangeOrientationCommandCanExecute);
        }

        public DelegateCommand<MarkerOrientation?> ChangeOrientationCommand => _changeOrientationCommandInstance;

        /// <summary>
        /// Проверка того, может ли команда выполниться.
        /// на кнопку перевёрнутой ориентации мы можем нажать, если доступны обе ориентации - и портретная и альбомная
        /// </summary>
        private bool ChangeOrientationCommandCanExecute(MarkerOrientation? e)
        {
            // With no view model there is no media or printer to check.
            if (_navigatorViewModelCore == null)
                return false;

            IMediaDimension dimension = _navigatorViewModelCore.DocumentMedia.MediaDimension;
            int printerId = _navigatorViewModelCore.PrinterId;
            // The printer id and the media dimension together decide whether both orientations are
            // available.
            return _navigatorManagementService.CanChangeOrientation(printerId, dimension);

        }

        private void ChangeOrientationCommandExecute(MarkerOrientation? e)
        {
            lock (_lockObject)
            {
                MarkerOrientation currentOrientation = _navigatorViewModelCore.DocumentSettings.MarkerOrientation;
                // A null argument never equals the non-null current orientation, so it goes on and
                // GetValueOrDefault passes the enum's default value.
                if (currentOrientation == e)
                    return;

                IChangeMarkerOrientationCommand command = _changeOrientationCommand();
                command.ApplyParameters(_navigatorViewModelCore, e.GetValueOrDefault());

                // The command is published rather than run here, so the undo/redo handler can run
                // it and record it.
                _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private void OnNavigatorViewModelCreated(INavigatorViewModelCore e)
        {
            lock (_lockObject)
            {
                _navigatorViewModelCore = e;
                if (_navigatorViewModelCore != null)
                {
                    _eventAggregator.GetEvent<SettingsChangedEvent<MarkerOrientation?>>().Publish(_navigatorViewModelCore.DocumentSettings.MarkerOrientation);
                }

                // This is raised even when the new view model is null, so bound buttons re-query
                // and become disabled.
                ChangeOrientationCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
