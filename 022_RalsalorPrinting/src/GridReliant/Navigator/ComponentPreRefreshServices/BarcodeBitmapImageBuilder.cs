/*
 * Renders a barcode preview onto a bitmap canvas and converts it to a WPF BitmapImage, returning a
 * flag that is set when the encoded text could not be drawn. BuildFor picks the one renderer that
 * supports the settings and draws the encoded text in the component colour, or in red when the
 * size is flagged invalid. If that draw throws a writer or argument exception, the default value
 * is drawn in red. If that also throws, a warning is logged and the fallback builder draws
 * instead. Brushes for colour strings come from a static dictionary that gains an entry for each
 * new colour string.
 */
using System.Linq;
using Microsoft.Extensions.Logging;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using ZXing;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
	// ReSharper disable once InvalidDocComment
	/// <summary>
	/// Abstract Factory for preview image.
	/// </summary>
	public class BarcodeBitmapImageBuilder : IBarcodeBitmapImageBuilder
	{
		private readonly IImageConverter imageConverter;
		private readonly IBarcodeRenderer[] barcodeRenderers;
		private readonly IGraphicsFactory<System.Drawing.Bitmap> graphicsFactory;
		private readonly IResolution resolution;
		private readonly IBarcodeFallbackBitmapImageBuilder barcodeFallbackBitmapImageBuilder;
		private readonly ILogger<BarcodeBitmapImageBuilder> logger;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarcodeBitmapImageBuilder"/> class.
		/// </summary>
		/// <param name="imageConverter"></param>
		/// <param name="barcodeRenderers"></param>
		/// <param name="graphicsFactory"></param>
		/// <param name="resolution"></param>
		/// <param name="barcodeFallbackBitmapImageBuilder"></param>
		/// <param name="logger"></param>
		public BarcodeBitmapImageBuilder(IImageConverter imageConverter,
			IBarcodeRenderer[] barcodeRenderers,
			IGraphicsFactory<System.Drawing.Bitmap> graphicsFactory,
			IResolution resolution,
			IBarcodeFallbackBitmapImageBuilder barcodeFallbackBitmapImageBuilder,
			ILogger<BarcodeBitmapImageBuilder> logger)
		{
			this.imageConverter = imageConverter;
			this.barcodeRenderers = barcodeRenderers;
			this.graphicsFactory = graphicsFactory;
			this.resolution = resolution;
			this.barcodeFallbackBitmapImageBuilder = barcodeFallbackBitmapImageBuilder;
			this.logger = logger;
		}

		/// <summary>
		/// Build bitmapImage
		/// </summary>
		/// <param name="barcodeImageViewModel"></param>
		/// <param name="barcodeSettings"></param>
		/// <param name="barcodeWidth"></param>
		/// <param name="invalidSize"></param>
		/// <param name="defaultValue"></param>
		public (bool isError, System.Windows.Media.Imaging.BitmapImage imageSource) BuildFor(
			IBarcodeImageViewModel barcodeImageViewModel,
			IBarcodeSettings barcodeSettings,
			int barcodeWidth,
			bool invalidSize,
			string defaultValue)
		{
			var barcodeError = false;

			// Single throws when no renderer, or more than one, supports the settings, so the
			// IsSupported rules of the injected renderers must not overlap.
			var codeRender = this.barcodeRenderers
				.Single(barcodeRenderer => barcodeRenderer.IsSupported(barcodeSettings));

			var barcodeImage = this.graphicsFactory.CreateCanvas(
				barcodeWidth,
				barcodeSettings.BarcodeHeight,
				(float)this.resolution.DotsPerInch);
			using (var graphics = this.graphicsFactory.CreateGraphics(barcodeImage))
			{
				graphics.SetAntiAliasRendering();

				IGraphicsBrush brush = this.CreateComponentBrush(barcodeImageViewModel.BarcodeColor);
				graphics.SetBrush(brush);

				// An invalid size only swaps the brush to red. It does not set the returned error
				// flag.
				if (invalidSize)
				{
					graphics.SetBrush(GraphicsBrush.Red);
				}
				try
				{
					// Only 1D settings move the origin to the horizontal middle. Because the
					// division is by 2d, a width of 201 moves it to 100.5 rather than 100.
					if (barcodeSettings is IBarcode1DSettings)
					{
						graphics.TranslateTransform(barcodeWidth / 2d, 0d);
					}
					codeRender.Render(graphics, barcodeSettings, barcodeImageViewModel.EncodedText, this.resolution);
				}
				catch (WriterException)
				{
					barcodeError = true;
				}
				catch (System.ArgumentException)
				{
					barcodeError = true;
				}

				// The second attempt draws onto the same canvas without clearing it first.
				if (barcodeError)
				{
					graphics.SetBrush(GraphicsBrush.Red);
					try
					{
						codeRender.Render(graphics, barcodeSettings, defaultValue, this.resolution);
					}
					catch (System.Exception ex)
					{
						this.logger.LogWarning(ex, "The {barcodeType} wasn't handled.", barcodeSettings.CodeType);
						this.barcodeFallbackBitmapImageBuilder.Render(graphics, barcodeWidth, barcodeSettings.BarcodeHeight, barcodeSettings.CodeType);
					}
				}
				// Flushing before the using block disposes the graphics lets pending drawing reach
				// the bitmap before it is converted below.
				graphics.Flush();
			}

			var barcodeBitmapImage = this.imageConverter.BitmapToBitmapImage(barcodeImage);

			return (barcodeError, barcodeBitmapImage);
		}

		private static readonly IGraphicsBrush whiteGraphicsBrush = new GraphicsBrush(255, 255, 255, 255);

		/// <summary>
		/// Lookups are case-sensitive, so "black" misses here and is parsed by ColorTranslator. The
		/// dictionary is static, so every instance shares it.
		/// </summary>
		protected static System.Collections.Generic.IDictionary<string, IGraphicsBrush> BrushesCache = new System.Collections.Generic.Dictionary<string, IGraphicsBrush>
		{ 
			{ "Transparent", GraphicsBrush.Transparent },
			{ "Red", GraphicsBrush.Red },
			{ "Black", GraphicsBrush.Black },
			{ "#FF000000", GraphicsBrush.Black },
			{ "#FFFFFFFF",  whiteGraphicsBrush }, 
		};

		/// <summary>
		/// Create brush tool for component from colorString
		/// </summary>
		/// <param name="colorString"></param>
		/// <returns></returns>
		protected IGraphicsBrush CreateComponentBrush(string colorString)
		{
			// A null or empty colour falls back to black without touching the cache.
			if (string.IsNullOrEmpty(colorString))
			{
				return GraphicsBrush.Black;
			}

			if (BrushesCache.TryGetValue(colorString, out var brush))
			{
				return brush;
			}

			// FromHtml accepts both names and hex strings; for example, "#80FF0000" gives A=128,
			// R=255, G=0, B=0.
			var color = System.Drawing.ColorTranslator.FromHtml(colorString);
			brush = new GraphicsBrush(color.A, color.R, color.G, color.B);
			// Adding the parsed brush makes the next request for the same string a cache hit
			// instead of another parse.
			BrushesCache.Add(colorString, brush);
			return brush;
		}
	}
}
