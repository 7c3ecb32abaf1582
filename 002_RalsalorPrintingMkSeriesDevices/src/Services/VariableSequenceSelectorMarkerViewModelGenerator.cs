/*
 * Builds the pieces used to pick a target cell for a variable sequence on a marker.
 * GenerateController serialises component settings into a new marker template and creates a
 * controller for it. It keeps the ordering number, document and text values of the first selected
 * marker. GenerateSelectorMarkerViewModel then turns that controller's editable grid components
 * into selectable column view models and asks the navigator service to place them. In auto mode it
 * also sets the marker width from the placed columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class VariableSequenceSelectorMarkerViewModelGenerator : IVariableSequenceSelectorMarkerViewModelGenerator
    {
        private readonly ISerializer _serializer;
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly INavigatorManagementService _navigatorManagementService;

        public VariableSequenceSelectorMarkerViewModelGenerator(ISerializer serializer, IMarkerControllerFactory markerControllerFactory, INavigatorManagementService navigatorManagementService)
        {
            _serializer = serializer;
            _markerControllerFactory = markerControllerFactory;
            _navigatorManagementService = navigatorManagementService;
        }

        public ISequenceSelectorMarkerViewModel GenerateSelectorMarkerViewModel(INavigatorViewModelCore navigatorViewModelCore, Guid selectedCellId, IVariableSequencePart sequencePart, IMarkerController controller, int markerArea, Action refreshAction)
        {
            var printerId = navigatorViewModelCore.PrinterId;
            // Converts to decimal before dividing so fractions survive, then truncates. For
            // example, a media height of 45 gives 4.5 * 12 = 54, and 50 gives 60.
            var maxHeight = (int) (((decimal) navigatorViewModelCore.DocumentMedia.MediaDimension.MediaHeight/10)*12);
            var markerViewModel = _navigatorManagementService.CreateSequenceSelectorMarkerViewModel(printerId, controller.ViewModel, maxHeight);
            // Only editable grid components become columns; other components on the marker are
            // skipped entirely.
            foreach (var componentViewModel in controller.ViewModel.ComponentsViewModel.Where(x => x is IEditableGridComponentViewModel))
            {
                var isVariableSequenceComponent = componentViewModel is IVariableSequenceComponentViewModel;
                var isSelectedCell = ((IGridComponentSettings)componentViewModel.Settings).Id.Equals(selectedCellId);

                var isBarcodeComponent = componentViewModel is IBarcodeViewModel;

                var settings = componentViewModel.Settings as IGridComponentSettings;
                if (settings != null)
                {
                    // A column is enabled only for variable sequence components or for the cell
                    // being edited, so other cells are shown but cannot be chosen.
                    var column = new VariableSequenceColumnViewModel(settings.Area, isBarcodeComponent, isVariableSequenceComponent || isSelectedCell, refreshAction);
                    column.SetGridCoordinates(settings.Row, settings.Col);

                    // Pre-checks the column that the sequence part already references, but only if
                    // that column is selectable.
                    if (sequencePart.ReferenceId == settings.Id && column.IsEnabled)
                    {
                        column.IsChecked = true;
                    }

                    markerViewModel.SequenceTargetCells.Add(column);
                }
            }

            // Positions the columns before the width calculation, because the Left and Width
            // values read below are set by this call.
            _navigatorManagementService.UpdateSequenceColumnsCoordinates(
                printerId,
               controller,
                markerViewModel,
                markerArea,
                navigatorViewModelCore.AutoSize);

            if (controller.ViewModel.IsAuto)
            {
                var columns = markerViewModel.SequenceTargetCells
                                            .OfType<IVariableSequenceColumnViewModel>()
                                            .Where(x => x.Area == markerArea).ToList();

                // Min throws when no column has this area. The width is the sum of the widths of
                // the top row's columns plus the smallest left offset on both sides. For example,
                // widths 30 and 40 with a minimum left of 5 give 80.
                var minRow = columns.Min(x => x.RowIndex);
                var minLeft = columns.Min(x => x.Left);

                markerViewModel.MarkerWidth = columns.Where(x => x.RowIndex == minRow).Sum(x => x.Width) + (2 * minLeft);
            }


            return markerViewModel;
        }
        /// <summary>
        /// Takes the first selected controller as the marker to carry values over from. When none
        /// is selected, the ordering number falls back to 0 and the document to null.
        /// </summary>
        public IMarkerController GenerateController(INavigatorViewModelCore navigatorViewModelCore, IList<IComponentSettings> componentSettings)
        {
            // The new marker's template is the serialised component list, so the controller is
            // built from exactly these settings.
            var content = _serializer.Serialize(componentSettings);
            var selectedDocumentMedia = navigatorViewModelCore.DocumentMedia;
            var existingMarker = navigatorViewModelCore.SelectedMarkerControllers.FirstOrDefault()?.ViewModel;

            var marker =
                new Marker
                    {
                        OrderingNumber = existingMarker?.Marker?.OrderingNumber ?? 0,
                        MarkingDocument = existingMarker?.Marker?.MarkingDocument,
                        MarkerTemplate = new MarkerTemplate() { Content = content }
                    };

            var controller =
                _markerControllerFactory.CreateFor(marker, navigatorViewModelCore.DocumentTemplateContent, selectedDocumentMedia, navigatorViewModelCore);

            foreach (var component in controller.ViewModel.ComponentsViewModel.OfType<IGridComponentViewModel>())
            {
                // Matches components to the existing marker by grid settings Id. A new TextModel
                // with the same Id and Value is assigned, so the new controller does not share the
                // old model instance. Components with no match, or without a text model, keep the
                // model the factory gave them.
                var textModel = existingMarker?.ComponentsViewModel.OfType<IGridComponentViewModel>().FirstOrDefault(
                    x => ((IGridComponentSettings)x.Settings).Id == ((IGridComponentSettings)component.Settings).Id)?.Model as TextModel;

                if (textModel != null)
                {
                    component.Model = new TextModel
                    {
                        Id = textModel.Id,
                        Value = textModel.Value
                    };
                }
            }

            return controller;
        }
    }
}
