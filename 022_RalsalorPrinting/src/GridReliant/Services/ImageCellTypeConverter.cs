/*
 * Replaces a single grid cell with an image loaded through the cell type loader and sized to that
 * cell's dimensions at the navigator resolution. The check for whether a change is allowed matches
 * the disabled-cell converter: one selected cell that no variable data source references.
 * ChangeCellType computes the grid dimension and, when the area is the back, switches to the back
 * side for double-sided markers. It then loads the image and hands it to the settings service. A
 * cancelled load leaves the settings untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.GridReliant.Navigator;
using PrtResources = Ralsalor.Printing.GridReliant.Properties.Resources;
using Resources = Ralsalor.Core.Properties.Resources;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class ImageCellTypeConverter : BaseCellTypeConverter
    {
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;
        private readonly ICellTypeLoaderService _cellTypeLoaderService;

        private readonly IMarkerComponentsPositionCalculator _componentsPositionCalculator;
        private readonly IResolution _navigatorResolution;

        public ImageCellTypeConverter(IMarkerComponentSettingsService markerComponentSettingsService, ICellTypeLoaderService cellTypeLoaderService, IMarkerComponentsPositionCalculator componentsPositionCalculator)
        {
            _markerComponentSettingsService = markerComponentSettingsService;
            _cellTypeLoaderService = cellTypeLoaderService;
			_componentsPositionCalculator = componentsPositionCalculator;
			// The navigator resolution is fixed at construction and used for every grid dimension
			// this instance computes.
			_navigatorResolution = Ralsalor.Core.Models.Resolutions.Instance.Navigator;
        }

        public override bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings)
        {
            if (selectedCells.Count != 1)
            {
                return false;
            }

            var id = selectedCells.First().GridComponentSettings.Id;

            return markerComponentsSettings
                .OfType<IComponentDataSourceSettings>()
                .Select(x => x.DataSource)
                .OfType<IComponentVariableDataSource>()
                .SelectMany(x => x.Sequence)
                .All(x => x.ReferenceId != id);
        }

        public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight, int area,
			IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
		{
			var markerGridDimension = _componentsPositionCalculator.CalculateMarkerGridDimension(mediaHeight, markerComponentsSettings, new List<ITextViewModel>(), false, decimal.Zero, _navigatorResolution);

			// For a double-sided marker, the cells of the back area are looked up in the back
			// side's dimension; otherwise the single dimension is used for any area.
			if (area == MarkerArea.Back && markerGridDimension is IDoubleSideMarkerGridDimension doubleSideMarkerGridDimension)
            {
	            markerGridDimension = doubleSideMarkerGridDimension.BackSide;
            }

            // Single() throws unless exactly one cell is selected, which is what CanChangeCellType
            // allows.
            var properLayoutGridButtonViewModel = selectedCells.Single();


            ImageDescription imageDesc;

            try
            {
                // This is null when the cell's settings are not image settings, and it is passed
                // on to the loader as is.
                var imageSetting = properLayoutGridButtonViewModel.GridComponentSettings as IImageSettings;
	            var layoutGridCell = markerGridDimension.CellsDimension[properLayoutGridButtonViewModel.Row][properLayoutGridButtonViewModel.Column];

	            // A frame with zero width passes a width of 0 to the loader; otherwise the cell's
	            // computed width is used.
	            var cellWidth = frameSettings.Width == decimal.Zero ? 0 : layoutGridCell.Width;

	            // The navigator view model must also implement IMarkerListWithSettings, or the
	            // cast throws InvalidCastException, which is not caught here.
	            imageDesc = _cellTypeLoaderService.LoadImageFromFile(cellWidth,
                    layoutGridCell.Height, properLayoutGridButtonViewModel.GridComponentSettings.Orientation, ((IMarkerListWithSettings)navigatorViewModelCore).PrinterId, imageSetting);
            }
            catch (OperationCanceledException)
            {
                // A cancelled load returns before any settings change, so the cell keeps its
                // current type.
                return;
            }

            _markerComponentSettingsService.ChangeCellToImage(markerComponentsSettings, mediaHeight,
                properLayoutGridButtonViewModel.Row, properLayoutGridButtonViewModel.Column, area, imageDesc);
        }

        public override string ToolTip => PrtResources.EditLayoutChangeToImageCellTooltip;

        public override string IconPath => @"Resources\image-sharp.png";
    }
}
