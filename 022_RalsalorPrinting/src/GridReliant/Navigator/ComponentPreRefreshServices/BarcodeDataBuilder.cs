/*
 * Renders one barcode into a bitmap and returns its bytes, together with a flag saying the text
 * could not be encoded. BuildFor picks the single matching renderer, creates a canvas of the given
 * width and the settings' height at the configured DPI, chooses a brush from the view model's
 * colour, and draws the encoded text. If that draw fails with a ZXing WriterException or an
 * ArgumentException, it redraws the default value in red. If that also fails, it logs a warning
 * and draws a generic fallback image. Brushes for colour strings are cached in a dictionary shared
 * by all instances.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Extensions.Logging;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using ZXing;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices {
    public class BarcodeDataBuilder : IBarcodeDataBuilder {
        /// <summary>
        /// GraphicsBrush takes alpha first, as in its use below, so this is opaque white.
        /// </summary>
        private static readonly IGraphicsBrush _whiteBrush = new GraphicsBrush(255, 255, 255, 255);
        
        /// <summary>
        /// Seeded with common names and hex forms; CreateComponentBrush adds every new colour
        /// string it meets. Keys use the default case-sensitive comparison, so "red" misses the
        /// "Red" entry and gets its own.
        /// </summary>
        protected static IDictionary<string, IGraphicsBrush> BrushesCache = new Dictionary<string, IGraphicsBrush> {
            { "Transparent", GraphicsBrush.Transparent },
            { "Red", GraphicsBrush.Red },
            { "Black", GraphicsBrush.Black },
            { "#FF000000", GraphicsBrush.Black },
            { "#FFFFFFFF", _whiteBrush }
        };
        
        private readonly IImageConverter _imageConverter;
        private readonly IBarcodeRenderer[] _barcodeRenderers;
        private readonly IGraphicsFactory<Bitmap> _graphicsFactory;
        private readonly IResolution _resolution;
        private readonly IBarcodeFallbackBitmapImageBuilder _barcodeFallbackBitmapImageBuilder;
        private readonly ILogger<BarcodeDataBuilder> _logger;

        public BarcodeDataBuilder(IImageConverter imageConverter, IBarcodeRenderer[] barcodeRenderers,
            IGraphicsFactory<Bitmap> graphicsFactory, IResolution resolution,
            IBarcodeFallbackBitmapImageBuilder barcodeFallbackBitmapImageBuilder, ILogger<BarcodeDataBuilder> logger) {
            _imageConverter = imageConverter;
            _barcodeRenderers = barcodeRenderers;
            _resolution = resolution;
            _barcodeFallbackBitmapImageBuilder = barcodeFallbackBitmapImageBuilder;
            _logger = logger;
            _graphicsFactory = graphicsFactory;
        }

        public (bool tooLong, byte[] imageInBytes) BuildFor(IBarcodeImageViewModel barcodeImageViewModel, IBarcodeSettings barcodeSettings, int barcodeWidth, bool invalidSize, string defaultValue) {
            bool tooLong = false;
            // Single throws unless exactly one renderer supports the settings.
            IBarcodeRenderer renderer = _barcodeRenderers.Single(r => r.IsSupported(barcodeSettings));
            using(var bitmap = _graphicsFactory.CreateCanvas(barcodeWidth, barcodeSettings.BarcodeHeight, (float)_resolution.DotsPerInch)) {
                using(IGraphicsWrapper graphics = _graphicsFactory.CreateGraphics(bitmap)) {
                    graphics.SetAntiAliasRendering();

                    var brush = CreateComponentBrush(barcodeImageViewModel.BarcodeColor);
                    graphics.SetBrush(brush);

                    // An invalid size overrides the component colour with red for the whole
                    // drawing.
                    if(invalidSize) {
                        graphics.SetBrush(GraphicsBrush.Red);
                    }

                    try {
                        if(barcodeSettings is IBarcode1DSettings) {
                            // For 1D settings the origin moves to the horizontal middle of the
                            // canvas, for example 150 units on a 300-wide canvas; 2D codes draw
                            // from the top-left corner.
                            graphics.TranslateTransform(barcodeWidth / 2d, 0d);
                        }

                        renderer.Render(graphics, barcodeSettings, barcodeImageViewModel.EncodedText, _resolution);
                    } catch(WriterException) {
                        // Only these two exception types count as text too long; any other
                        // renderer exception leaves BuildFor after both objects are disposed.
                        tooLong = true;
                    } catch(ArgumentException) {
                        tooLong = true;
                    }

                    if(tooLong) {
                        graphics.SetBrush(GraphicsBrush.Red);
                        try {
                            // The retry keeps the translation set above and draws in red, whatever
                            // the brush was before.
                            renderer.Render(graphics, barcodeSettings, defaultValue, _resolution);
                        } catch(Exception ex) {
                            // Any exception from the retry leads to the fallback image, sized by
                            // the canvas width and the settings' height.
                            _logger.LogWarning(ex, "Unable to render barcode of type {Type}. Falling back to drawing a generic image based on barcode size.", barcodeSettings.CodeType);
                            _barcodeFallbackBitmapImageBuilder.Render(graphics, barcodeWidth, barcodeSettings.BarcodeHeight, barcodeSettings.CodeType);
                        }
                    }

                    graphics.Flush();
                }

                // The bytes are taken after the graphics object is disposed but while the bitmap
                // is still alive.
                return (tooLong, _imageConverter.BitmapToBytes(bitmap));
            }
        }

        /// <summary>
        /// Null or empty gives black without touching the cache. Other strings are looked up first,
        /// then parsed with ColorTranslator.FromHtml and cached; for example, "#336699" gives alpha
        /// 255, red 51, green 102 and blue 153. A string that FromHtml cannot parse throws and is
        /// not cached.
        /// </summary>
        protected IGraphicsBrush CreateComponentBrush(string colorString) {
            if (string.IsNullOrEmpty(colorString)) {
                return GraphicsBrush.Black;
            }

            IGraphicsBrush graphicsBrush;

            if(BrushesCache.TryGetValue(colorString, out graphicsBrush)) {
                return graphicsBrush;
            }

            var color = ColorTranslator.FromHtml(colorString);
            graphicsBrush = new GraphicsBrush(color.A, color.R, color.G, color.B);

            BrushesCache.Add(colorString, graphicsBrush);

            return graphicsBrush;
        }
    }
}
