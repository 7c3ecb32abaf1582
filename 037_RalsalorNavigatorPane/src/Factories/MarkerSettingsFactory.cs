/*
 * Builds the settings objects that describe each kind of marker component for the Norbeza
 * component model. Frame, data matrix, PDF417, image and disabled settings are created directly as
 * concrete Norbeza settings from the arguments. Text box, 1D barcode and QR code settings instead
 * come from builders produced by delegates supplied at construction. One frame overload delegates
 * to the first injected frame factory that accepts the given settings grid, so the order of that
 * array decides which factory wins. The factory keeps no state beyond the injected dependencies.
 */
using System;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Builders;
using Ralsalor.Common.Models;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Markers.MarkerComponents;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using BarcodeType = Norbeza.Core.Components.Enums.BarcodeType;
using FrameType = Norbeza.Core.Components.Enums.FrameType;
using IDataMatrixSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDataMatrixSettings;
using IDisabledSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDisabledSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;
using IPdf417Settings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IPdf417Settings;
using MarginMode = Norbeza.Core.Components.Enums.MarginMode;

namespace Ralsalor.NavigatorPane.Factories
{
    [System.CLSCompliant(false)]
    public class MarkerSettingsFactory : IMarkerSettingsFactory
    {
        /// <summary>
        /// Checked in array order by the grid-based frame overload; the first one whose IsSupported
        /// returns true builds the settings.
        /// </summary>
        private readonly IMarkerFrameSettingsFactory[] _markerFrameSettingsFactories;
        /// <summary>
        /// These delegates are invoked on every builder request, so whether callers share a builder
        /// instance depends on what each delegate returns.
        /// </summary>
        private readonly Func<ITextBoxSettingsBuilder> _createTextBoxSettingsBuilder;
        private readonly Func<IBarcode1DSettingsBuilder> _createBarcode1DSettingsBuilder;
        private readonly Func<IQrCodeSettingsBuilder> _createQrCodeSettingsBuilder;

        public MarkerSettingsFactory(IMarkerFrameSettingsFactory[] markerFrameSettingsFactories, 
            Func<ITextBoxSettingsBuilder> createTextBoxSettingsBuilder,
            Func<IBarcode1DSettingsBuilder> createBarcode1DSettingsBuilder,
            Func<IQrCodeSettingsBuilder> createQrCodeSettingsBuilder)
        {
            _markerFrameSettingsFactories = markerFrameSettingsFactories;
            _createTextBoxSettingsBuilder = createTextBoxSettingsBuilder;
            _createBarcode1DSettingsBuilder = createBarcode1DSettingsBuilder;
            _createQrCodeSettingsBuilder = createQrCodeSettingsBuilder;
        }


        /// <summary>
        /// Fills a concrete frame settings object directly from the arguments with no lookup or
        /// validation; Left is an int here while Width is a decimal.
        /// </summary>
        public IFrameSettings CreateFrameSettingsFor(FrameType frameType, MarginMode marginMode, decimal width, Alignment alignment, int left)
        {
            return new Norbeza.Core.Components.Models.Ralsalor.Concrete.FrameSettings
            {
                Alignment = alignment,
                FrameType = frameType,
                MarginMode = marginMode,
                Width = width,
                Left = left
            };
        }

        /// <summary>
        /// Returns null when no injected frame factory supports the grid, because FirstOrDefault
        /// yields null and the null-conditional call then skips Build.
        /// </summary>
        public IFrameSettings CreateFrameSettingsFor(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid)
        {
            var markerFrameSettingsFactory = _markerFrameSettingsFactories.FirstOrDefault(e => e.IsSupported(settingsGrid));
            return markerFrameSettingsFactory?.Build(width, marginTop, marginLeft, settingsGrid);

        }
        /// <summary>
        /// The code type is taken from the caller, unlike the PDF417 method, which fixes it.
        /// </summary>
        public IDataMatrixSettings CreateDataMatrixSettingsFor(Guid id, int barcodeWidth, int barcodeHeight, int dotSize, bool invertColors, bool autoSize, BarcodeType barcodeType)
        {
            var settings = new Norbeza.Core.Components.Models.Ralsalor.Concrete.DataMatrixSettings
            {
                Id = id,
                CodeType = barcodeType,
                BarcodeWidth = barcodeWidth,
                BarcodeHeight = barcodeHeight,
                DotSize = dotSize,
                InvertColors = invertColors,
                AutoSize = autoSize
            };
            return settings;
        }
        /// <summary>
        /// CodeType is always Pdf417. Rows, columns, error correction, encoding flags, dot size and
        /// auto size all come from pdf417Properties, so only the id, dimensions and colour
        /// inversion are separate arguments.
        /// </summary>
        public IPdf417Settings CreatePdf417SettingsFor(Guid id, int barcodeWidth, int barcodeHeight, Pdf417Properties pdf417Properties, bool invertColors)
        {
            var settings = new Norbeza.Core.Components.Models.Ralsalor.Concrete.Pdf417Settings
            {
                Id = id,
                CodeType = Norbeza.Core.Components.Enums.BarcodeType.Pdf417,
                BarcodeWidth = barcodeWidth,
                BarcodeHeight = barcodeHeight,
                BarcodeRows = pdf417Properties.BarcodeRows,
                BarcodeColumns = pdf417Properties.BarcodeColumns,
                ErrorCorrectionLevel = pdf417Properties.ErrorCorrectionLevel,
                DisableEci = pdf417Properties.DisableEci,
                UseUtf8 = pdf417Properties.UseUtf8,
                DotSize = pdf417Properties.DotSize,
                InvertColors = invertColors,
                AutoSize = pdf417Properties.AutoSize
            };
            return settings;
        }
        /// <summary>
        /// All eight arguments are assigned unchanged, and blackSamplingLevel is passed through
        /// without a range check here.
        /// </summary>
        public IImageSettings CreateImageSettingsFor(Guid id, int imageWidth, int imageHeight, byte[] imageData, bool preserveColor, bool autoSize, string sourcePath, int blackSamplingLevel)
        {
            var settings = new Norbeza.Core.Components.Models.Ralsalor.Concrete.ImageSettings
            {
                Id = id,
                ImageWidth = imageWidth,
                ImageHeight = imageHeight,
                ImageData = imageData,
                PreserveColor = preserveColor,
                AutoSize = autoSize,
                SourcePath = sourcePath,
                BlackSamplingLevel = blackSamplingLevel
            };
            return settings;
        }
        /// <summary>
        /// Produces settings that hold only the component id.
        /// </summary>
        public IDisabledSettings CreateDisabledSettingsFor(Guid id)
        {
            var settings = new Norbeza.Core.Components.Models.Ralsalor.Concrete.DisabledSettings()
            {
                Id = id
            };
            return settings;
        }
        /// <summary>
        /// Returns the builder typed as its Id builder interface, which the delegate's builder type
        /// converts to implicitly. The two methods below follow the same pattern.
        /// </summary>
        public ITextBoxSettingsIdBuilder NewTextBoxSettingsBuilder()
        {
            return _createTextBoxSettingsBuilder();
        }

        public IBarcode1DSettingsIdBuilder NewBarcode1DSettingsBuilder()
        {
            return _createBarcode1DSettingsBuilder();
        }

        public IQrCodeSettingsIdBuilder NewQrCodeSettingsBuilder()
        {
            return _createQrCodeSettingsBuilder();
        }

    }
}
