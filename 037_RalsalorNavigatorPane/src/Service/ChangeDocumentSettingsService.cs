/*
 * Exposes two Prism delegate commands that change the opened document's marker orientation and its
 * text rendering option. It learns the current navigator view model and the solution's read-only
 * state only from aggregator events. Until a view model arrives, both commands report that they
 * cannot execute. Executing a command compares the requested value with the document's current
 * one. Only when they differ does it build a command from the injected factory, fill it with the
 * view model and value, and publish it on RunUndoRedoCommandEvent. When a view model is announced,
 * its current settings are published as SettingsChangedEvent values so listeners can show them.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.NavigatorPane.Command;
using System;

namespace Ralsalor.NavigatorPane.Service
{
    public class ChangeDocumentSettingsService : IChangeDocumentSettingsService
    {
        private readonly IEventAggregator eventAggregator;
        private readonly INavigatorManagementService navigatorManagementService;
        private readonly Func<IChangeMarkerOrientationCommand> changeOrientationCommand;
        private readonly Func<IChangeRenderingOptionCommand> changeRenderingOptionCommand;

        private readonly IConnectionDataStorage connectionDataStorage;
        /// <summary>
        /// Set only by OnNavigatorViewModelCreated. It is null until the first event arrives, and
        /// an event carrying null sets it back to null.
        /// </summary>
        private INavigatorViewModelCore navigatorViewModelCore;
        /// <summary>
        /// Serialises both execute methods with the view-model swap in OnNavigatorViewModelCreated.
        /// The CanExecute predicates read the fields without taking this lock.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Last value received from ReadOnlySolutionEvent. IsSoultionReadonly combines it with the
        /// connection's own read-only flag.
        /// </summary>
        private bool isReadonlySolution;

        public ChangeDocumentSettingsService(
            IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService,
            Func<IChangeMarkerOrientationCommand> changeOrientationCommand,
            Func<IChangeRenderingOptionCommand> changeRenderingOptionCommand,
            IConnectionDataStorage connectionDataStorage)
        {
            this.eventAggregator = eventAggregator;
            this.navigatorManagementService = navigatorManagementService;
            this.changeOrientationCommand = changeOrientationCommand;
            this.changeRenderingOptionCommand = changeRenderingOptionCommand;
            this.connectionDataStorage = connectionDataStorage;

            // Both subscriptions use null-conditional calls, so if GetEvent returns null that
            // subscription is skipped.
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(ev => OnNavigatorViewModelCreated(ev));
            eventAggregator.GetEvent<ReadOnlySolutionEvent>()?.Subscribe(e => OnReadonlySolutionEvent(e));


            // The CanExecute predicates receive the command parameter but ignore it. They decide
            // only from the view model, the printer's capabilities and the read-only state.
            ChangeOrientationCommand = new DelegateCommand<MarkerOrientation?>(o => ChangeMarkerOrientation(o), CanChangeMarkerOrientation);
            ChangeRenderingOptionCommand = new DelegateCommand<RenderingOption?>(o => ChangeRenderingOption(o), CanChangeRenderingOption);

        }

        private void OnReadonlySolutionEvent(bool e)
        {
            // Stored, then the commands are re-evaluated so bound controls update their enabled
            // state.
            isReadonlySolution = e;
            ChangeOrientationCommand.RaiseCanExecuteChanged();
            ChangeRenderingOptionCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<MarkerOrientation?> ChangeOrientationCommand { get; }
        public DelegateCommand<RenderingOption?> ChangeRenderingOptionCommand { get; }

        private void ChangeRenderingOption(RenderingOption? renderingOption)
        {
            lock (_locker)
            {
                // Any value other than Bounded, null included, means false. For example,
                // Proportional gives false, and if the document already renders with false, the
                // method returns without creating a command.
                var newTextRendering = renderingOption == RenderingOption.Bounded;
                // Assumes a view model has been received; CanChangeRenderingOption returns false
                // until one arrives.
                if (navigatorViewModelCore.OpenedDocument.TextBoundingBoxRendering == newTextRendering)
                {
                    return;
                }

                var command = changeRenderingOptionCommand();
                // GetValueOrDefault turns a null parameter into the enum's default value.
                command.ApplyParameters(navigatorViewModelCore, renderingOption.GetValueOrDefault());

                // Nothing is applied here. Publishing hands the command to whatever handles
                // RunUndoRedoCommandEvent, which lets the change be undone.
                eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private bool CanChangeRenderingOption(RenderingOption? renderingOption)
        {
            if (navigatorViewModelCore == null)
            {
                return false;
            }

            var printerId = navigatorViewModelCore.PrinterId;
            // Both conditions must hold. The management service must allow rendering changes for
            // this printer, and neither the solution nor the connection may be read-only.
            return navigatorManagementService.CanChangeRenderingOptions(printerId) && !IsSoultionReadonly();
        }

        private bool CanChangeMarkerOrientation(MarkerOrientation? markerOrientation)
        {
            if (navigatorViewModelCore == null)
            {
                return false;
            }
            // Whether orientation can change depends on the media dimension as well as the
            // printer.
            var media = navigatorViewModelCore.DocumentMedia.MediaDimension;
            var printerId = navigatorViewModelCore.PrinterId;
            return navigatorManagementService.CanChangeOrientation(printerId, media)
                && !IsSoultionReadonly();
        }

        private bool IsSoultionReadonly()
        {
            // Either source alone makes the document read-only. ConnectionData is read on each
            // query, but nothing in this class raises CanExecuteChanged when it changes.
            return isReadonlySolution || connectionDataStorage.ConnectionData.IsReadonly;
        }

        private void ChangeMarkerOrientation(MarkerOrientation? markerOrientation)
        {
            lock (_locker)
            {
                // This is a nullable comparison. A null request against a set orientation counts
                // as a change, and GetValueOrDefault then applies the enum default.
                if (navigatorViewModelCore.DocumentSettings.MarkerOrientation == markerOrientation)
                {
                    return;
                }

                var command = changeOrientationCommand();
                command.ApplyParameters(navigatorViewModelCore, markerOrientation.GetValueOrDefault());

                eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private void OnNavigatorViewModelCreated(INavigatorViewModelCore navigatorViewModel)
        {
            lock (_locker)
            {
                navigatorViewModelCore = navigatorViewModel;
                if (navigatorViewModelCore != null)
                {
                    // Reverses the mapping used in ChangeRenderingOption: true gives Bounded and
                    // false gives Proportional.
                    var renderingOption = navigatorViewModelCore.OpenedDocument.TextBoundingBoxRendering
                        ? RenderingOption.Bounded
                        : RenderingOption.Proportional;
                    var orientation = navigatorViewModelCore.DocumentSettings.MarkerOrientation;

                    eventAggregator.GetEvent<SettingsChangedEvent<MarkerOrientation?>>().Publish(orientation);
                    eventAggregator.GetEvent<SettingsChangedEvent<RenderingOption?>>().Publish(renderingOption);
                }

                // Raised even when the new view model is null, so bound controls can switch to
                // disabled.
                ChangeOrientationCommand.RaiseCanExecuteChanged();
                ChangeRenderingOptionCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
