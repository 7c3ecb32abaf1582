/*
 * Renders barcode preview images for the editor view models that derive from it. A subclass builds
 * barcode settings and calls GeneratePreviewImage, which picks the one renderer that accepts those
 * settings and draws sample content onto a 300 dpi canvas. The bitmap is then converted to bytes
 * and back into the bound Image, and a change notification is raised. Encoding and argument
 * failures come back as a true return value, not as exceptions. The sample content depends on
 * SelectedBarcodeId, which is cast to BarcodeType.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Core.Models;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public abstract class BarcodeImageEditorViewModelBase : BarcodeEditorViewModelBase
    {
        /// <summary>
        /// Sample text drawn in the preview for each barcode type. Types that are not listed get
        /// the fallback in GetDefaultContent.
        /// </summary>
        private static readonly IDictionary<BarcodeType, string> _defaultValues = new Dictionary<BarcodeType, string>
        {
            {BarcodeType.QrCode, "AAA"},
            {BarcodeType.MicroQrCode, "TestText"}
        };

        private readonly IBarcodeRenderer[] _barcodeRenderers;
        private readonly IImageConverter _imageConverter;
        private readonly IGraphicsFactory<Bitmap> _graphicsFactory;

        protected BarcodeImageEditorViewModelBase(
            IMarkerComponentSettingsService componentSettingsService,
            IBarcodeRenderer[] barcodeRenderers,
            IList<BarcodeItemViewModel> barcodeItems,
            IImageConverter imageConverter,
            IGraphicsFactory<Bitmap> graphicsFactory
            )
            : base(componentSettingsService, barcodeItems)
        {
            _barcodeRenderers = barcodeRenderers;
            _imageConverter = imageConverter;
            _graphicsFactory = graphicsFactory;
        }

        private string GetDefaultContent()
        {
            // Checking the key first means an unlisted type such as Pdf417 gets "AAA" instead of a
            // KeyNotFoundException.
            if (!_defaultValues.ContainsKey((BarcodeType)SelectedBarcodeId))
            {
                return @"AAA";
            }
            return _defaultValues[(BarcodeType)SelectedBarcodeId];
        }

        protected virtual string DefaultContent => GetDefaultContent();

        /// <summary>
        /// Renders at the width stored in the settings themselves.
        /// </summary>
        protected bool GeneratePreviewImage(IBarcodeSettings barcodeSettings)
        {
            return GeneratePreviewImage(barcodeSettings, barcodeSettings.BarcodeWidth);
        }

        /// <summary>
        /// Returns true when the content or size could not be encoded, and false when Image was
        /// replaced. On failure the previous preview stays in place.
        /// </summary>
        protected bool GeneratePreviewImage(IBarcodeSettings barcodeSettings, int barcodeWidth)
        {
            const int dpi = 300;

            var isValidationError = false;
            // Single throws if no renderer, or more than one, accepts the settings, and that
            // exception is not caught below.
            var barcodeRenderer = _barcodeRenderers.Single(e => e.IsSupported(barcodeSettings));

            try
            {
                var barcodeImage = _graphicsFactory.CreateCanvas(barcodeWidth, barcodeSettings.BarcodeHeight, dpi);

                using (var graphics = _graphicsFactory.CreateGraphics(barcodeImage))
                {
                    graphics.SetAntiAliasRendering();

                    // With a settings width of 0, drawing starts at the canvas centre. For
                    // example, a barcodeWidth of 400 shifts the origin by 200.
                    if (barcodeSettings.BarcodeWidth == 0)
                    {
                        graphics.TranslateTransform(barcodeWidth / 2f, 0);
                    }

                    barcodeRenderer.Render(graphics, barcodeSettings, DefaultContent, Resolutions.Instance.Navigator);
                }

                // Image is assigned only after drawing completes, so a failed render never clears
                // the preview.
                var bytes = _imageConverter.BitmapToBytes(barcodeImage);
                Image = _imageConverter.ByteArrayToBitmapImage(bytes);
                RaisePropertyChanged(nameof(Image));
            }
            catch (ZXing.WriterException)
            {
                isValidationError = true;
            }
            catch (ArgumentException)
            {
                isValidationError = true;
            }
            return isValidationError;
        }
    }
}
