/*
 * Turns one selected layout grid cell into an image cell. CanChangeCellType allows this only when
 * exactly one cell is selected and no variable sequence item refers to that cell's settings id.
 * ChangeCellType first computes the grid dimensions for the media height. For the back area of a
 * double-sided layout it switches to the back side. It then asks the loader service for an image
 * sized to the selected cell and passes the result to the settings service, which rewrites the
 * cell as an image. If the loader cancels, nothing is changed.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Views;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Resources = Ralsalor.Printing.MkSeriesDevices.Properties.Resources;

    public class ImageCellTypeConverter : BaseCellTypeConverter
    {
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;
        private readonly ICellTypeLoaderService _cellTypeLoaderService;
        private readonly IMarkerComponentsPositionCalculator _componentsPositionCalculator;

        public ImageCellTypeConverter(IMarkerComponentSettingsService markerComponentSettingsService, ICellTypeLoaderService cellTypeLoaderService,
                                              IMarkerComponentsPositionCalculator componentsPositionCalculator)
        {
            _markerComponentSettingsService = markerComponentSettingsService;
            _cellTypeLoaderService = cellTypeLoaderService;
            _componentsPositionCalculator = componentsPositionCalculator;
        }

        public override bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings)
        {
            // Zero or several selected cells are rejected here, and ChangeCellType depends on that
            // because it calls Single() on the selection.
            if(selectedCells.Count != 1)
            {
                return false;
            }

            var referenceId = selectedCells.First().GridComponentSettings.Id;

            // All returns true over an empty set, so with no variable sequence settings the change
            // is allowed. Any sequence item whose ReferenceId equals the cell's id blocks it.
            return markerComponentsSettings.OfType<IVariableSequenceSettings>().SelectMany(y => y.Sequence).All(z => z.ReferenceId != referenceId);
        }

        public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight,
                                                    int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
        {
            var dimension = _componentsPositionCalculator.CalculateMarkerGridDimension(mediaHeight, markerComponentsSettings, new List<TextModel>(), false, 0);

            // Only the back area of a double-sided dimension is narrowed to its back side. A
            // single-sided dimension is kept unchanged even when the back area is requested.
            if(area == MarkerArea.Back)
            {
                var doubleSideMarkerGridDimension = dimension as IDoubleSideMarkerGridDimension;
                if(doubleSideMarkerGridDimension != null)
                {
                    dimension = doubleSideMarkerGridDimension.BackSide;
                }
            }

            var selectedCell = selectedCells.Single();

            KeyValuePair<byte[], System.Drawing.Size> bitmap;
            try
            {
                // Dimensions are indexed by row and then column. An index out of range throws
                // here, and the catch below does not handle it because it only takes cancellation.
                var cellDimension = dimension.CellsDimension[selectedCell.Row][selectedCell.Column];

                // A frame width of 0 sends a container width of 0 to the loader; otherwise the
                // cell width is sent. The cell height is passed either way.
                var containerWidth = frameSettings.Width == 0 ? 0 : cellDimension.Width;

                bitmap = _cellTypeLoaderService.LoadImageFromFile(containerWidth, cellDimension.Height, selectedCell.GridComponentSettings.Orientation);
            }
            catch(System.OperationCanceledException)
            {
                // The loader ends a cancelled import with OperationCanceledException. Returning
                // here leaves markerComponentsSettings exactly as it was.
                return;
            }

            // The bitmap pair holds the image bytes in Key and the pixel size in Value. Both are
            // copied into the ImageDescription handed to the settings service.
            _markerComponentSettingsService.ChangeCellToImage(markerComponentsSettings, 
                                                              mediaHeight, selectedCell.Row, selectedCell.Column, area,
                                                              new ImageDescription(bitmap.Value.Width, bitmap.Value.Height, bitmap.Key));
        }

        public override string ToolTip => Resources.EditLayoutChangeToImageCellTooltip;
        public override string IconPath => "M10.000005,5.800034C11.987985,5.800034 13.599968,7.4120317 13.599968,9.4000278 13.599968,11.388025 11.987985,13.000022 10.000005,13.000022 8.0120255,13.000022 6.4000419,11.388025 6.4000421,9.4000278 6.4000419,7.4120317 8.0120255,5.800034 10.000005,5.800034z M2,2L2,27.839986 10.200008,18.000022 13.40002,21.000019 6.3565235,29.999999 7.0630164,29.999999 20.799991,12.200017 30,27.58917 30,2z M0,0L32,0 32,31.999999 0,31.999999z";
    }
}
