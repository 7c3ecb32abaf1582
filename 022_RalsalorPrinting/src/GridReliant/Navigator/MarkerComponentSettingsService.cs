/*
 * Applies layout and cell-type edits to a marker's list of component settings. Grid edits (row and
 * column sizes, adding and removing rows and columns, margins, split, merge, marker length) go to
 * the first injected layout service whose IsSupported accepts the media dimension. If no service
 * accepts it, the null-conditional call makes the edit a silent no-op. Cell-type changes are done
 * here: the grid component at row, column and area is found, and a replacement of the new kind is
 * built with the same Id. Its settings and a cloned data source are copied over, and it is swapped
 * into the same list position.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities.AppSettings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class MarkerComponentSettingsService : IMarkerComponentSettingsService
    {
        /// <summary>
        /// Used only by the ChangeCellTo* methods to build replacement settings; the layout edits
        /// never touch it.
        /// </summary>
        private readonly IMarkerSettingsFactory _markerSettingsFactory;
        /// <summary>
        /// Array order matters because FirstOrDefault takes the first service that accepts a
        /// dimension. The forced and regular layout services accept complementary media kinds
        /// (ladder versus non-ladder), so for any dimension exactly one of those two answers.
        /// </summary>
        private readonly IMarkerLayoutService[] _markerLayoutServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerComponentSettingsService"/> class.
        /// </summary>
        /// <param name="markerSettingsFactory">Marker settings factory.</param>
        /// <param name="markerLayoutServices">Marker layout services.</param>
        public MarkerComponentSettingsService(IMarkerSettingsFactory markerSettingsFactory, IMarkerLayoutService[] markerLayoutServices)
        {
            _markerSettingsFactory = markerSettingsFactory;
            _markerLayoutServices = markerLayoutServices;
        }

        /// <inheritdoc />
        public void ChangeRowSize(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area, decimal size)
        {
            // With no accepting service, FirstOrDefault returns null and the `?.` skips the call,
            // so the components are left unchanged without any error.
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.ChangeRowSize(components, height, index, area, size);
        }

        /// <inheritdoc />
        public void ChangeColumnSize(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area, decimal size)
        {
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.ChangeColumnSize(components, height, index, area, size);
        }

        /// <inheritdoc />
        public void AddRow(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area, int placement)
        {
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.AddRow(components, height, index, area, placement);
        }

        /// <inheritdoc />
        public void RemoveRow(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area)
        {
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.RemoveRow(components, height, index, area);
        }

        /// <inheritdoc />
        public void ChangeMargin(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm)
        {
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.ChangeMargin(components, height, leftInMm, topInMm);
        }

        /// <inheritdoc />
        public void SplitArea(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, GridPosition gridPosition)
        {
            // GridPosition is unpacked into row, column and area, which is the positional order
            // the layout service expects.
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.SplitArea(components, height, gridPosition.Row, gridPosition.Col, gridPosition.Area);
        }

        /// <inheritdoc />
        public void MergeArea(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, GridPosition gridPosition, int rowSpan, int colSpan)
        {
            // The layout call takes its arguments interleaved as row, rowSpan, col, colSpan, area,
            // which differs from this method's parameter order.
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.MergeArea(components, height, gridPosition.Row, rowSpan, gridPosition.Col, colSpan, gridPosition.Area);
        }

        /// <inheritdoc />
        public void AddColumn(IMediaDimension mediaDimension, IList<IComponentSettings> components, int index, int area, int placement)
        {
            // Unlike AddRow, no height is forwarded for column insertion.
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.AddColumn(components, index, area, placement);
        }

        /// <inheritdoc />
        public void RemoveColumn(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, int index, int area)
        {
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.RemoveColumn(components, height, index, area);
        }

        /// <inheritdoc />
        public void ChangeMarkerLength(IMediaDimension mediaDimension, IList<IComponentSettings> components, decimal height, decimal lengthInMm)
        {
            // For ladder media the forced layout service accepts this call and deliberately leaves
            // the components unchanged.
            _markerLayoutServices
                .FirstOrDefault(e => e.IsSupported(mediaDimension))
                ?.ChangeMarkerLength(components, height, lengthInMm);
        }

        /// <inheritdoc />
        public void ChangeCellToBarcode1D(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, Barcode1DDescription barcode1DDescription)
        {
            // Only code types listed as deprecated keep the width from the description. Every
            // other code type passes the default value of the width's type, so a width entered in
            // the description is dropped for them.
            var barcodeWidth = Core.MarkerComponents.DeprecatedBarcodeTypes.Contains(barcode1DDescription.CodeType) ? barcode1DDescription.BarcodeWidth : default;

            // Throws if the cell has no grid component or more than one, before anything is built
            // or changed.
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            // The replacement reuses the old Id so that references by Id still resolve after the
            // swap.
            var newBarcodeSettings = _markerSettingsFactory.NewBarcode1DSettingsBuilder()
                .WithId(oldGridComponentSettings.Id)
                .WithCodeType(barcode1DDescription.CodeType)
                .WithShowChecksum(barcode1DDescription.ShowChecksum)
                .WithShowText(barcode1DDescription.ShowText)
                .WithBarcodeWidth(barcodeWidth)
                .WithBarcodeHeight(barcode1DDescription.BarcodeHeight)
                .WithDoNotRenderChecksum(!barcode1DDescription.RenderChecksum)
                .WithModuleSize(barcode1DDescription.ModuleSize)
                .WithInvertColors(barcode1DDescription.InvertColors)
                .WithAutoSize(barcode1DDescription.AutoSize)
                .Build();

            // Copy, data-source clone and replacement run in this order for every cell type, so
            // the new object is fully populated before it enters the list.
            oldGridComponentSettings.CopySettingsTo(newBarcodeSettings);
            CopyStringFormatToPrism(oldGridComponentSettings, newBarcodeSettings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newBarcodeSettings);
        }

        /// <inheritdoc />
        public void ChangeCellToDataMatrix(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, DataMatrixDescription dataMatrixDescription)
        {
            // Same find, build, copy and replace sequence as the 1D barcode case, but the factory
            // builds the settings in one call rather than through a builder.
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            var newDataMatrixSettings = _markerSettingsFactory.CreateDataMatrixSettingsFor(
                oldGridComponentSettings.Id,
                dataMatrixDescription.BarcodeWidth,
                dataMatrixDescription.BarcodeHeight,
                dataMatrixDescription.DotSize,
                dataMatrixDescription.InvertColors,
                dataMatrixDescription.AutoSize,
                dataMatrixDescription.CodeType
            );

            oldGridComponentSettings.CopySettingsTo(newDataMatrixSettings);
            CopyStringFormatToPrism(oldGridComponentSettings, newDataMatrixSettings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newDataMatrixSettings);
        }

        /// <inheritdoc />
        public void ChangeCellToPdf417(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, Pdf417Description pdf417Description)
        {
            // Pdf417 takes its encoding options as a single Properties object instead of separate
            // flags.
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            var newPdf417Settings = _markerSettingsFactory.CreatePdf417SettingsFor(
                oldGridComponentSettings.Id,
                pdf417Description.BarcodeWidth,
                pdf417Description.BarcodeHeight,
                pdf417Description.Properties,
                pdf417Description.InvertColors
            );

            oldGridComponentSettings.CopySettingsTo(newPdf417Settings);
            CopyStringFormatToPrism(oldGridComponentSettings, newPdf417Settings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newPdf417Settings);
        }

        /// <inheritdoc />
        public void ChangeCellToQrCode(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, QrCodeDescription qrCodeDescription)
        {
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            // The QR builder carries encoding options (ECI, UTF-8, quiet zone, error correction)
            // that the other barcode kinds do not.
            var newQrCodeSettings = _markerSettingsFactory.NewQrCodeSettingsBuilder()
                .WithId(oldGridComponentSettings.Id)
                .WithCodeType(qrCodeDescription.CodeType)
                .WithBarcodeWidth(qrCodeDescription.BarcodeWidth)
                .WithBarcodeHeight(qrCodeDescription.BarcodeHeight)
                .WithDisableEci(qrCodeDescription.DisableEci)
                .WithUseUtf8(qrCodeDescription.UseUtf8)
                .WithQuietZone(qrCodeDescription.QuietZone)
                .WithErrorCorrectionLevel(qrCodeDescription.ErrorCorrectionLevel)
                .WithInvertColors(qrCodeDescription.InvertColors)
                .WithAutoSize(qrCodeDescription.AutoSize)
                .Build();

            oldGridComponentSettings.CopySettingsTo(newQrCodeSettings);
            CopyStringFormatToPrism(oldGridComponentSettings, newQrCodeSettings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newQrCodeSettings);
        }

        /// <inheritdoc />
        public void ChangeCellToImage(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area, ImageDescription imageDescription)
        {
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            // The image data and its source are passed as given, and BlackSamplingLevel is
            // forwarded alongside the colour-preservation flag.
            var newImageSettings = _markerSettingsFactory.CreateImageSettingsFor(
                oldGridComponentSettings.Id,
                imageDescription.ImageWidth,
                imageDescription.ImageHeight,
                imageDescription.ImageData,
                imageDescription.PreserveColor,
                imageDescription.AutoSize,
                imageDescription.ImageSource,
                imageDescription.BlackSamplingLevel
            );

            oldGridComponentSettings.CopySettingsTo(newImageSettings);
            CopyStringFormatToPrism(oldGridComponentSettings, newImageSettings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newImageSettings);
        }

        /// <inheritdoc />
        public void ChangeCellToDisabled(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area)
        {
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            // A disabled cell is created from the Id alone; anything else it ends up with comes
            // from the copy steps below.
            var newDisabledSettings = _markerSettingsFactory.CreateDisabledSettingsFor(oldGridComponentSettings.Id);

            oldGridComponentSettings.CopySettingsTo(newDisabledSettings);
            CopyStringFormatToPrism(oldGridComponentSettings, newDisabledSettings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newDisabledSettings);
        }

        /// <summary>
        /// Components that are not grid components, such as the frame, are skipped. Single requires
        /// exactly one match for the row, column and area triple, and throws
        /// InvalidOperationException on zero or duplicate matches.
        /// </summary>
        private static IGridComponentSettings FindGridComponentSettings(IEnumerable<IComponentSettings> components, int row, int col, int area) =>
            components.OfType<IGridComponentSettings>().Single(e => e.Row == row && e.Col == col && e.Area == area);

        private static void ReplaceSettingsInComponents(IList<IComponentSettings> components, IComponentSettings oldComponentSettings, IComponentSettings newComponentSettings)
        {
            // The old settings came from this same list, so IndexOf finds them. Removing and then
            // inserting at that index keeps every other component at its position; for example, a
            // cell at index 3 is replaced at index 3.
            var indexOf = components.IndexOf(oldComponentSettings);
            components.RemoveAt(indexOf);
            components.Insert(indexOf, newComponentSettings);
        }

        /// <inheritdoc />
        public void ChangeCellToText(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area)
        {
            var oldGridComponentSettings = FindGridComponentSettings(components, rowIndex, colIndex, area);
            // A cell that is already a text box is left as it is, keeping its current object and
            // settings.
            if (oldGridComponentSettings is ITextBoxSettings) return;

            // The text box builder is given the old placement explicitly: row, column, spans, area
            // and locus.
            var newTextBoxSettings = _markerSettingsFactory.NewTextBoxSettingsBuilder().WithId(oldGridComponentSettings.Id)
                .WithPlacement().WithRow(oldGridComponentSettings.Row).WithColumn(oldGridComponentSettings.Col)
                .WithRowSpan(oldGridComponentSettings.RowSpan).WithColumnSpan(oldGridComponentSettings.ColSpan).WithArea(oldGridComponentSettings.Area).WithLocus(oldGridComponentSettings.Locus)
                .Build();

            oldGridComponentSettings.CopySettingsTo(newTextBoxSettings);
            CopyStringFormatToPrism(oldGridComponentSettings, newTextBoxSettings);
            ReplaceSettingsInComponents(components, oldGridComponentSettings, newTextBoxSettings);
        }

        /// <summary>
        /// The data source is copied only when both source and target support data sources;
        /// otherwise the target keeps whatever it was built with.
        /// </summary>
        private static void CopyStringFormatToPrism(IComponentSettings source, IComponentSettings target)
        {
            if (source is IComponentDataSourceSettings sourceComponentDataSourceSettings &&
                target is IComponentDataSourceSettings targetComponentDataSourceSettings)
            {
                // A null source data source gives the target null through `?.`. The cast to
                // ICloneable throws InvalidCastException for a data source that does not implement
                // it. Cloning keeps old and new settings from sharing one data-source object.
                targetComponentDataSourceSettings.DataSource = (IComponentDataSource)((ICloneable)sourceComponentDataSourceSettings.DataSource)?.Clone();
            }
        }
    }
}
