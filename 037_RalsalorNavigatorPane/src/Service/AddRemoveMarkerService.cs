/*
 * Lets the navigator pane remove selected markers, create markers (blank or from a generated grid
 * template), and move focus through a marker's text controls, creating a new marker once focus
 * runs out. Each action builds an undo/redo command and publishes it on RunUndoRedoCommandEvent
 * rather than changing the view model itself. All work runs under the base class's Locker against
 * its current NavigatorViewModel. When the base class reports a model swap or a selection change,
 * the service refreshes the commands' can-execute state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.Domain;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.ViewModels;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Norbeza.Core.Components.Models;
using System.Collections.ObjectModel;
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.NavigatorPane.Service
{
    public class AddRemoveMarkerService : OperateOnMarkerServiceBase, IAddRemoveMarkerService
    {
        /// <summary>
        /// Factory called once per creation, so each published command is a separate object.
        /// </summary>
        private readonly Func<ICreateMarkerCommand>            _createCommand;
        private readonly INavigatorManagementService           _navigatorManagementService;
        private readonly ISerializer                           _serializer;

        public AddRemoveMarkerService(
            IEventAggregator             eventAggregator,
            Func<ICreateMarkerCommand>   createCommand,
            INavigatorManagementService  navigatorManagementService,
            ISerializer                  serializer
            )
            : base (eventAggregator)
        {
            _createCommand              = createCommand;
            _navigatorManagementService = navigatorManagementService;
            _serializer                 = serializer;

            // Each Prism command is paired with a predicate that decides whether it can run, and
            // the view refreshes that predicate after RaiseCanExecuteChanged.
            RemoveMarkerCommand = new Prism.Commands.DelegateCommand(
                RemoveMarker, CanRemoveMarker);

            CreateMarkerCommand = new Prism.Commands.DelegateCommand(
                CreateMarker, CanCreateMarker);

            CreateMarkerWithGridCommand = new StructDelegateCommand<CreateMarkerGridArg>(
                CreateMarkerWithGrid, CanCreateMarkerWithGrid);

            CreateMarkerOrMoveFocusCommand = new Prism.Commands.DelegateCommand(CreateMarkerOrMoveFocus);
        }

        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            // Removability is raised only when it differs from the previous model's selection
            // state, so bound controls are not refreshed needlessly.
            if (isPreviousSelected != CanRemoveMarker())
            {
                RemoveMarkerCommand.RaiseCanExecuteChanged();
            }

            // Creation depends only on a model being present, so it is refreshed only when there
            // was no previous model.
            if (!isPreviousModel)
            {
                CreateMarkerCommand.RaiseCanExecuteChanged();
            }
        }

        protected override void SelectedMarkerChanged()
        {
            RemoveMarkerCommand.RaiseCanExecuteChanged();
        }

        private void RemoveMarker()
        {
            lock (Locker)
            {
                // Passes the whole current selection, so one command removes every selected marker
                // as a single undoable step.
                var command = new RemoveMarkerCommand(NavigatorViewModel,
                                                      NavigatorViewModel.SelectedMarkerControllers,
                                                      EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private bool CanRemoveMarker()
        {
            lock (Locker)
            {
                // A null model or selection makes the lifted comparison false, so removal is
                // disabled rather than throwing.
                return NavigatorViewModel?.SelectedMarkerControllers?.Count > 0;
            }
        }

        private void CreateMarker()
        {
            lock (Locker)
            {
                var command     = _createCommand();
                // The `as` cast assigns null when the model does not implement
                // INavigatorViewModel.
                command.ViewModel = NavigatorViewModel as INavigatorViewModel;
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private bool CanCreateMarkerWithGrid(CreateMarkerGridArg? e)
        {
            return CanCreateMarker();
        }

        private void CreateMarkerWithGrid(CreateMarkerGridArg? e)
        {
            lock (Locker)
            {
                // A null argument falls back to a 1×1 grid; for example, passing no argument
                // yields LayoutGridModel(1, 1, 1, 1, flag).
                int row = e?.Row ?? 1;
                int column = e?.Column ?? 1;

                var docTemplateContent = NavigatorViewModel.DocumentTemplateContent;
                // The current template is deserialized only to check for double-side frame
                // settings; if any is present, the new grid is flagged for double-sided printing.
                var isForDoubleSidePrinter = _serializer.Deserialize<IList<IComponentSettings>>(docTemplateContent)
                                        .OfType<IDoubleSideFrameSettings>().Any();
                var gridModel = new LayoutGridModel(row, column, 1, 1, isForDoubleSidePrinter);
                // The generated template is tied to the current printer and media id and replaces
                // the default content of the created marker.
                string docTemplate = _navigatorManagementService
                        .DefaultDocumentTemplate(NavigatorViewModel.PrinterId, NavigatorViewModel.DocumentMedia.Id, gridModel, false);
                
                var command = _createCommand();
                command.ViewModel = NavigatorViewModel as INavigatorViewModel;
                command.TemplateContent = docTemplate;
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private bool CanCreateMarker()
        {
            lock (Locker)
            {
                return NavigatorViewModel != null;
            }
        }

        public Prism.Commands.DelegateCommand RemoveMarkerCommand { get; }
        public Prism.Commands.DelegateCommand CreateMarkerCommand { get; }

        public StructDelegateCommand<CreateMarkerGridArg> CreateMarkerWithGridCommand { get; }

        public Prism.Commands.DelegateCommand CreateMarkerOrMoveFocusCommand { get; }

        private void CreateMarkerOrMoveFocus()
        {
            // Calling CreateMarker here takes Locker again on the same thread, which works because
            // `lock` is re-entrant.
            lock (Locker)
            {
                // With no selected marker, a new marker is created. Only the
                // first selected marker's components are considered.
                if (NavigatorViewModel.SelectedMarkerControllers.Count == 0)
                {
                    CreateMarker();
                    return;
                }
                ObservableCollection<IComponentViewModel> selectedComponents = NavigatorViewModel.SelectedMarkerControllers[0].ViewModel.ComponentsViewModel;
                // Only editable text controls come back, in the order used to step focus through
                // them.
                var sortedEditableTextControlls = _navigatorManagementService
                    .OrderForMoveFocus(NavigatorViewModel.PrinterId, selectedComponents);
                var count = sortedEditableTextControlls.Count;
                if (count == 0) //Empty marker case
                {
                    CreateMarker();
                    return;
                }

                var focusedComponent = sortedEditableTextControlls.FirstOrDefault(e => e.IsFocused);
                // If no control is focused and IndexOf returns -1 for the missing element, the
                // next index is 0, so focus lands on the first control. With three controls and
                // the second focused, index 1 moves focus to index 2.
                var focusedIndex = sortedEditableTextControlls.IndexOf(focusedComponent);
                if (focusedIndex == count - 1) //Last text control case
                {
                    CreateMarker();
                    return;
                }

                var nextFocusedComponent = sortedEditableTextControlls[focusedIndex + 1];
                // Moves the cursor to the end of the existing text before focusing, so typing
                // continues after the current content.
                nextFocusedComponent.SetCursorToTextEnd();
                nextFocusedComponent.IsFocused = true;
            }
        }
    }
}
