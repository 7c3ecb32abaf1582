/*
 * Edits a marker's component list in place. Layout operations (row and column sizes, adding and
 * removing rows or columns, margins, split, merge and marker length) are forwarded to the first
 * layout service whose IsSupported accepts the media type code. They do nothing when no service
 * does. Cell-type changes find the grid cell at a row, column and area, have the factory build
 * settings of the target type with the same Id, copy the old cell's settings onto them, and put
 * the new object at the old cell's index so list order is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator {    
    public class MarkerComponentSettingsService : IMarkerComponentSettingsService {
        private readonly IMarkerSettingsFactory _markerSettingsFactory;
        /// <summary>
        /// Searched in array order on every call, so when several services support one media type
        /// code the earliest one wins.
        /// </summary>
        private readonly IMarkerLayoutService[] _markerLayoutServices;

        public MarkerComponentSettingsService(IMarkerSettingsFactory markerSettingsFactory, IMarkerLayoutService[] markerLayoutServices) {
            _markerSettingsFactory = markerSettingsFactory;
            _markerLayoutServices = markerLayoutServices;
        }

        public void ChangeRowSize(string mediaTypeCode, IList<IComponentSettings> components, decimal height, int index, int area,
            decimal size) {
            // The null-conditional call makes this a no-op when no service supports mediaTypeCode,
            // and no error is raised.
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.ChangeRowSize(components, height, index, area, size);
        }

        public void ChangeColumnSize(string mediaTypeCode, IList<IComponentSettings> components, decimal height, int index, int area, decimal size) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.ChangeColumnSize(components, height, index, area, size);
        }

        public void AddRow(string mediaTypeCode, IList<IComponentSettings> components, decimal height, int index, int area, int placement) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.AddRow(components, height, index, area,
                placement);
        }

        public void RemoveRow(string mediaTypeCode, IList<IComponentSettings> components, decimal height, int index, int area) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.RemoveRow(components, height, index, area);
        }

        public void ChangeMargin(string mediaTypeCode, IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.ChangeMargin(components, height, leftInMm,
                topInMm);
        }

        public void SplitArea(string mediaTypeCode, IList<IComponentSettings> components, decimal height, GridPosition gridPosition) {
            // GridPosition is unpacked into row, column and area for the layout service.
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.SplitArea(components, height, gridPosition.Row,
                    gridPosition.Col, gridPosition.Area);            
        }

        public void MergeArea(string mediaTypeCode, IList<IComponentSettings> components, decimal height, GridPosition gridPosition, int rowSpan, int colSpan) {
            // The layout service takes row, rowSpan, col, colSpan, area, an order that differs
            // from this method's own parameters.
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.MergeArea(components, height, gridPosition.Row,
                    rowSpan,
                    gridPosition.Col, colSpan, gridPosition.Area);
        }

        public void AddColumn(string mediaTypeCode, IList<IComponentSettings> components, decimal height, int index, int area, int placement) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.AddColumn(components, height, index, area,
                placement);
        }

        public void RemoveColumn(string mediaTypeCode, IList<IComponentSettings> components, decimal height, int index, int area) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.RemoveColumn(components, height, index, area);
        }

        public void ChangeMarkerLength(string mediaTypeCode, IList<IComponentSettings> components, decimal height, decimal lengthInMm) {
            _markerLayoutServices.FirstOrDefault(x => x.IsSupported(mediaTypeCode))?.ChangeMarkerLength(components, height, lengthInMm);
        }

        public void ChangeCellToBarcode1D(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, Barcode1DDescription barcode1DDescription) {
            // GetGridCell throws unless exactly one grid cell matches, so callers must pass an
            // existing position.
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            // The new settings reuse the old cell's Id, and CopySettingsTo then carries the old
            // cell's settings across before the swap. The same three steps repeat in each
            // ChangeCellTo method below.
            IBarcode1DSettings barcodeSettings = _markerSettingsFactory.CreateBarcode1DSettingsFor(cell.Id, barcode1DDescription.BarcodeWidth, barcode1DDescription.BarcodeHeight, barcode1DDescription.CodeType, barcode1DDescription.ShowChecksum, barcode1DDescription.ShowText);
            cell.CopySettingsTo(barcodeSettings);
            ReplaceGridCells(components, cell, barcodeSettings);
        }

        public void ChangeCellToDataMatrix(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area,
            DataMatrixDescription dataMatrixDescription) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            IDataMatrixSettings dataMatrixSettings = _markerSettingsFactory.CreateDataMatrixSettingsFor(cell.Id, dataMatrixDescription.BarcodeWidth, dataMatrixDescription.BarcodeHeight, dataMatrixDescription.DotSize);
            cell.CopySettingsTo(dataMatrixSettings);
            ReplaceGridCells(components, cell, dataMatrixSettings);
        }

        public void ChangeCellToPdf417(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, Pdf417Description pdf417Description) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            IPdf417Settings pdf417Settings = _markerSettingsFactory.CreatePdf417SettingsFor(cell.Id, pdf417Description.BarcodeWidth, pdf417Description.BarcodeHeight, pdf417Description.Properties);
            cell.CopySettingsTo(pdf417Settings);
            ReplaceGridCells(components, cell, pdf417Settings);
        }

        public void ChangeCellToQrCode(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, QrCodeDescription qrCodeDescription) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            IQrCodeSettings qrSettings = _markerSettingsFactory.CreateQrCodeSettingsFor(cell.Id, qrCodeDescription.BarcodeWidth, qrCodeDescription.BarcodeHeight, qrCodeDescription.DisableEci, qrCodeDescription.UseUtf8, qrCodeDescription.QuietZone, qrCodeDescription.ErrorCorrectionLevel);
            cell.CopySettingsTo(qrSettings);
            ReplaceGridCells(components, cell, qrSettings);
        }

        public void ChangeCellToImage(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, ImageDescription imageDescription) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            IImageSettings imageSettings = _markerSettingsFactory.CreateImageSettingsFor(cell.Id, imageDescription.ImageWidth, imageDescription.ImageHeight, imageDescription.ImageData);
            cell.CopySettingsTo(imageSettings);
            ReplaceGridCells(components, cell, imageSettings);
        }

        public void ChangeCellToDisabled(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            IDisabledSettings disabledSettings = _markerSettingsFactory.CreateDisabledSettingsFor(cell.Id);
            cell.CopySettingsTo(disabledSettings);
            ReplaceGridCells(components, cell, disabledSettings);
        }

        public void ChangeCellToVariableSequence(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, IList<IVariableSequencePart> sequence) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);

            // Built with the old cell's alignment and orientation plus fixed starting values, and
            // the given sequence is attached right after.
            IVariableSequenceSettings variableSequenceSettings = _markerSettingsFactory.CreateVariableSequenceSettingsFor(cell.Id, 3, FontWidth.Normal, Spacing.Normal, cell.Alignment, cell.Orientation, MarginMode.MarginY);
            variableSequenceSettings.Sequence = sequence;

            ITextBoxSettings textBoxSettings = cell as ITextBoxSettings;
            // A text box source copies through its ITextBoxSettings-typed reference and then sets
            // FontSize explicitly, so the source font size is the final value. Any other cell
            // copies only through the grid-level CopySettingsTo.
            if (textBoxSettings != null) {
                textBoxSettings.CopySettingsTo(variableSequenceSettings);
                variableSequenceSettings.FontSize = textBoxSettings.FontSize;
            } else
            {
                cell.CopySettingsTo(variableSequenceSettings);
            }
            ReplaceGridCells(components, cell, variableSequenceSettings);
        }

        private static IGridComponentSettings GetGridCell(IEnumerable<IComponentSettings> components, int rowIndex, int colIndex, int area) {
            // Only grid cells are searched, so the frame entry is skipped. Single throws
            // InvalidOperationException when no cell, or more than one cell, has that row, column
            // and area.
            IGridComponentSettings cell = components.OfType<IGridComponentSettings>().Single(z => z.Row == rowIndex && z.Col == colIndex && z.Area == area);
            return cell;
        }

        private static void ReplaceGridCells(IList<IComponentSettings> components, IComponentSettings cell,
            IComponentSettings newCell) {
            // The cell came from this list, so IndexOf finds it. Removing and inserting at the
            // same index keeps every other component's position.
            int cellPosition = components.IndexOf(cell);
            components.RemoveAt(cellPosition);
            components.Insert(cellPosition, newCell);
        }

        public void ChangeCellToText(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area) {
            IGridComponentSettings cell = GetGridCell(components, rowIndex, colIndex, area);
            // A plain text box is already the target type and is left as is. A variable sequence
            // fails this test and is rebuilt as a plain text box, as are all other cell types.
            if (cell is ITextBoxSettings && !(cell is IVariableSequenceSettings)) {
                return;
            }
            // Keeps the old cell's Id, row, column and spans; the remaining settings arrive
            // through CopySettingsTo.
            ITextBoxSettings textBoxSettings = _markerSettingsFactory.CreateTextBoxSettingsFor(cell.Id, cell.Row,
                cell.Col, cell.RowSpan, cell.ColSpan);
            cell.CopySettingsTo(textBoxSettings);
            ReplaceGridCells(components, cell, textBoxSettings);
        }
    }
}
