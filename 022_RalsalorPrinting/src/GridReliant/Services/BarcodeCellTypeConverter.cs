/*
 * Turns the single selected layout cell into a barcode cell. It works out that cell's pixel size
 * within the marker grid and opens the barcode parameter editor with that size as the limit. The
 * grid is computed from the media height and the component settings at navigator resolution. For
 * the back area of a double-sided marker, the back side's grid is used.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.GridReliant.Navigator;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Printing.GridReliant.Services
{
	public class BarcodeCellTypeConverter : BaseCellTypeConverter
	{
		private readonly ICellTypeLoaderService _cellTypeLoaderService;
		private readonly IMarkerComponentsPositionCalculator _componentsPositionCalculator;
		private readonly IResolution resolution;

		public BarcodeCellTypeConverter(ICellTypeLoaderService cellTypeLoaderService, IMarkerComponentsPositionCalculator componentsPositionCalculator)
		{
			_cellTypeLoaderService = cellTypeLoaderService;
			_componentsPositionCalculator = componentsPositionCalculator;
			// Fixed at construction from the shared Resolutions instance, so every grid size here
			// is in navigator pixels.
			this.resolution = Resolutions.Instance.Navigator;
		}

		public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings,
			decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
		{
			// Recomputed on every call from the current settings and media height, with an empty
			// list passed for the text view models.
			var markerGridDimension = _componentsPositionCalculator.CalculateMarkerGridDimension(mediaHeight, markerComponentsSettings, new List<ITextViewModel>(), false, 0, this.resolution);

			// For the back area, the back-side grid replaces the result only when it is a
			// double-sided dimension; otherwise the single grid is used as it is.
			if (area == MarkerArea.Back)
			{
				var doubleSideMarkerGridDimension = markerGridDimension as IDoubleSideMarkerGridDimension;

				if (doubleSideMarkerGridDimension != null)
				{
					markerGridDimension = doubleSideMarkerGridDimension.BackSide;
				}
			}

			// Single throws unless exactly one cell is selected, which CanChangeCellType in the
			// base class checks.
			ILayoutGridButtonViewModel singleSelectedCell = selectedCells.Single();

			// An OperationCanceledException from the size lookup or the parameter loading is
			// caught and ignored, so cancelling ends the change without an error.
			try
			{
				// Null when the cell's current settings are not barcode settings; it is passed on
				// unchanged.
				var barcodeSettings = singleSelectedCell.GridComponentSettings as IBarcodeSettings;
				ICellDimension dimension = markerGridDimension.CellsDimension[singleSelectedCell.Row][singleSelectedCell.Column];

				// A frame width of 0 makes the width limit 0; otherwise the cell's width is the
				// limit. The height limit is always the cell's height.
				var width = frameSettings.Width == 0 ? 0 : dimension.Width;

				_cellTypeLoaderService.LoadBarcodeParameters(markerComponentsSettings,
					mediaHeight, new System.Drawing.Size(width, dimension.Height),
					singleSelectedCell.GridComponentSettings.Orientation, new GridPosition(singleSelectedCell.Row, singleSelectedCell.Column, area), barcodeSettings);
			}
			catch (System.OperationCanceledException)
			{
			}
		}

		public override string ToolTip
		{
			get { return Properties.Resources.EditLayoutChangeToBarcodeCellTooltip; }
		}

		public override string IconPath
		{
			get { return "Images/LayoutView/BarcodeCell.png"; }
		}
	}
}
