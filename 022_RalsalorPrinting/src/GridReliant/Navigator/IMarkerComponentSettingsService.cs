/*
 * Edits a marker layout held as a list of component settings. It changes row and column sizes,
 * inserts and removes rows and columns, and sets margins and marker length. It merges and splits
 * cells and switches a single cell to a barcode, image, disabled or text content. The layout edits
 * mirror IMarkerLayoutService, but they take a media dimension first and use a GridPosition for
 * merge and split instead of separate indices. The cell-type changes take no media dimension and
 * address a cell by row index, column index and area.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    /// <summary>
    /// Layout edits keyed by media dimension, applied in place to the given component list.
    /// </summary>
    public interface IMarkerComponentSettingsService
    {
        /// <summary>
        /// Every layout edit takes the media dimension, so the same call can behave differently per
        /// media type.
        /// </summary>
        void ChangeRowSize(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area, decimal size);
        void ChangeColumnSize(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area, decimal size);
        void RemoveRow(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area);
        void RemoveColumn(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area);
        void AddRow(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area, int placement);
        /// <summary>
        /// Unlike AddRow, AddColumn takes no height.
        /// </summary>
        void AddColumn(IMediaDimension mediaDimension, IList<IComponentSettings> components, int index, int area, int placement);
        /// <summary>
        /// Margins are given in millimetres, left before top.
        /// </summary>
        void ChangeMargin(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm);
        void ChangeMarkerLength(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, decimal lengthInMm);
        void MergeArea(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, GridPosition gridPosition, int rowSpan, int colSpan);
        void SplitArea(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, GridPosition gridPosition);
        /// <summary>
        /// Each ChangeCellTo method carries a description object for the new content, except
        /// disabled and text, which need only the cell position.
        /// </summary>
        void ChangeCellToDataMatrix(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, DataMatrixDescription dataMatrixDescription);
        void ChangeCellToBarcode1D(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, Barcode1DDescription barcode1DDescription);
        void ChangeCellToPdf417(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, Pdf417Description pdf417Description);
        void ChangeCellToQrCode(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, QrCodeDescription qrCodeDescription);
        void ChangeCellToImage(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, ImageDescription imageDescription);
        void ChangeCellToDisabled(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area);
        void ChangeCellToText(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area);
    }
}
