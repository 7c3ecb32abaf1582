/*
 * Builds the view models and controllers used to choose which grid cell a variable sequence
 * targets. GenerateSelectorMarkerViewModel wraps each editable grid cell of a marker in a
 * selectable column view model. It marks cells bound to a variable data source, or the currently
 * selected cell, and pre-checks the cell the sequence already references. It then lets the
 * navigator management service place the cells and, for auto-sized markers, derives the marker
 * width. GenerateController serializes component settings into a new marker template, builds a
 * controller for it through the factory, and copies the text models from the source marker by cell
 * Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.ViewModel;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IVariableSequencePart = Norbeza.Core.Components.Models.Ralsalor.Abstract.IVariableSequencePart;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class VariableSequenceSelectorMarkerViewModelGenerator : IVariableSequenceSelectorMarkerViewModelGenerator
    {
        private readonly ISerializer serializer;
        private readonly IMarkerControllerFactory markerControllerFactory;
        private readonly INavigatorManagementService navigatorManagementService;

        public VariableSequenceSelectorMarkerViewModelGenerator(ISerializer serializer, IMarkerControllerFactory markerControllerFactory, INavigatorManagementService navigatorManagementService)
        {
            this.serializer = serializer;
            this.markerControllerFactory = markerControllerFactory;
            this.navigatorManagementService = navigatorManagementService;
        }

        public ISequenceSelectorMarkerViewModel GenerateSelectorMarkerViewModel(INavigatorViewModelCore navigatorViewModelCore, Guid selectedCellId, IVariableSequencePart sequencePart, IMarkerController controller, int markerArea, Action refreshAction, Common.Models.IResolution resolution)
        {
            var marker_area = markerArea;
            var printerId = ((IMarkerListWithSettings) navigatorViewModelCore).PrinterId;

            // The value is one tenth of the media height multiplied by the resolution's dots per
            // millimetre and truncated to an int.
            var pixelsPerInch = (int) (navigatorViewModelCore.DocumentMedia.MediaDimension.MediaHeight / 10m * resolution.DotsPerMillimeter);

            var selector_markerViewModel = this.navigatorManagementService.CreateSequenceSelectorMarkerViewModel(printerId, controller.ViewModel, pixelsPerInch);

            foreach (var element in controller.ViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>())
            {
                if (!(element.Settings is IGridComponentSettings gridComponentSettings))
                {
                    continue;
                }

                // A cell is flagged when it has a variable data source, or when it is the cell
                // whose Id matches selectedCellId.
                var is_bound_dataSource = gridComponentSettings is IComponentDataSourceSettings dataSource && dataSource.DataSource is IComponentVariableDataSource ||
                                          gridComponentSettings.Id.Equals(selectedCellId);

                var is_barcode_viewModel = element is IBarcodeViewModel;
                if (!(element.Settings is IGridComponentSettings generic_selected_item_settings))
                {
                    continue;
                }

                var sequenceViewModel = new VariableSequenceColumnViewModel(generic_selected_item_settings.Area, is_barcode_viewModel, is_bound_dataSource, refreshAction);
                sequenceViewModel.SetGridCoordinates(generic_selected_item_settings.Row, generic_selected_item_settings.Col);

                // The cell already referenced by the sequence starts checked, but only when its
                // view model is enabled.
                if (sequencePart.ReferenceId == generic_selected_item_settings.Id && sequenceViewModel.IsEnabled)
                {
                    sequenceViewModel.IsChecked = true;
                }

                selector_markerViewModel.SequenceTargetCells.Add(sequenceViewModel);
            }

            // Must run after all cells are added, since it positions the complete
            // SequenceTargetCells list for the given area.
            this.navigatorManagementService.UpdateSequenceColumnsCoordinates(printerId, controller, selector_markerViewModel, marker_area, ((ISelectableMarkersList) navigatorViewModelCore).AutoSize);

            if (controller.ViewModel.IsAuto)
            {
                // The width covers the top row of the requested area plus equal margins on both
                // sides: widths 20 and 30 with a smallest Left of 5 give 20 + 30 + 2 * 5 = 60. Min
                // throws if the area has no cells.
                var filteredList = selector_markerViewModel.SequenceTargetCells.OfType<IVariableSequenceColumnViewModel>().Where(e => e.Area == marker_area).ToList();
                var row = filteredList.Min(e => e.RowIndex);
                var min_column = filteredList.Min(e => e.Left);
                var max_column_width = filteredList.Where(e => e.RowIndex == row).Sum(e => e.Width) + 2 * min_column;
                selector_markerViewModel.MarkerWidth = max_column_width;
            }

            return selector_markerViewModel;
        }

        public IMarkerController GenerateController(INavigatorViewModelCore navigatorViewModelCore, IList<IComponentSettings> componentSettings, IMarkerViewModel markerViewModel)
        {
            // The new marker receives the given settings as serialized template content, plus the
            // source marker's ordering number and marking document.
            var templateContent = this.serializer.Serialize(componentSettings);

            var media = navigatorViewModelCore.DocumentMedia;

            var marker = markerViewModel.Marker;
            var newMarker = new Domain.Entities.Marker
            {
                OrderingNumber = markerViewModel.OrderingNumber,
                MarkingDocument = marker?.MarkingDocument,
                MarkerTemplate = new Domain.Entities.MarkerTemplate
                {
                    Content = templateContent
                }
            };
            var selectorMarkerController = this.markerControllerFactory.CreateFor(newMarker, navigatorViewModelCore.DocumentTemplateContent, media, navigatorViewModelCore);
            // Cells are matched to the source marker by grid settings Id; the casts require both
            // sides to hold grid settings.
            foreach (var element in selectorMarkerController.ViewModel.ComponentsViewModel.OfType<IGridComponentViewModel>())
            {
                var originalTextModel = markerViewModel.ComponentsViewModel.OfType<IGridComponentViewModel>().FirstOrDefault(e =>
                    ((IGridComponentSettings) e.Settings).Id == ((IGridComponentSettings) element.Settings).Id)?.Model as Core.MarkerComponents.ITextViewModel;
                if (originalTextModel != null)
                {
                    // Only text models are carried over, as new TextViewModel instances with the
                    // same joined value, metadata and Id; cells without a matching text model keep
                    // the model built by the factory.
                    element.Model = new Core.MarkerComponents.TextViewModel(originalTextModel.JoinedValue, originalTextModel.Metadata) {Id = originalTextModel.Id};
                }
            }

            return selectorMarkerController;
        }
    }
}
