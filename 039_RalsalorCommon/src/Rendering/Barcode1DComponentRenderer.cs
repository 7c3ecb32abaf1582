/*
 * Sizes one-dimensional barcodes for the shared barcode renderer base by overriding its width,
 * auto-size and settings-update steps. Each sizing step picks the single injected size calculator
 * whose IsSupported accepts the settings, and LINQ Single throws when none or more than one
 * matches. Auto-sizing measures along the bar axis and derives a module size from the available
 * length. UpdateAutoSizeSettings writes that module size back into the settings, so the next
 * CalculateBarcodeWidth uses it.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Common.Extensions;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Rendering
{
	public class Barcode1DComponentRenderer : BarcodeComponentRendererBase
	{
		private readonly IEnumerable<IBarcodeSizeCalculator> _barcodeSizeCalculators;

		public Barcode1DComponentRenderer(
			IEnumerable<IBarcodeRenderer> barcodeRenderers,
			IEnumerable<IBarcodeSizeCalculator> barcodeSizeCalculators,
			IBarcodeComponentPositionCalculator barcodeComponentPositionCalculator,
			IResolution resolution,
			ICellDimensionBuilder cellDimensionBuilder)
			: base(barcodeRenderers, barcodeComponentPositionCalculator, resolution, cellDimensionBuilder)
		{
			_barcodeSizeCalculators = barcodeSizeCalculators;
		}

		/// <summary>
		/// The overrides below cast to IBarcode1DSettings, and those casts throw
		/// InvalidCastException for any other settings type.
		/// </summary>
		public override bool IsSupported(IComponentSettings settings)
			=> settings is IBarcode1DSettings;

		protected override int CalculateBarcodeWidth(IBarcodeSettings settings, string content)
		{
			var barcodeSettings = (IBarcode1DSettings)settings;

			return _barcodeSizeCalculators
				.Single(calculator => calculator.IsSupported(barcodeSettings))
				.CalculateWidth(barcodeSettings.ModuleSize, barcodeSettings.DoNotRenderChecksum, content);
		}

		protected override IBarcodeSize CalculateAutoSize(IBarcodeSettings settings, ICellDimension cellDimension, string text)
		{
			var barcodeSettings = (IBarcode1DSettings)settings;

			// A vertical barcode runs along the cell's height, so the axes swap here and again for
			// the bar height below.
			var barcodeWidth = IsHorizontal(barcodeSettings) ? cellDimension.Width : cellDimension.Height;

			var barcodeSizeCalculator = _barcodeSizeCalculators
				.Single(calculator => calculator.IsSupported(barcodeSettings));

			var moduleSize = barcodeSizeCalculator.CalculateModuleSize(barcodeWidth, barcodeSettings.DoNotRenderChecksum, text);

			var barcodeHeight = IsHorizontal(barcodeSettings) ? cellDimension.Height : cellDimension.Width;

			// The width is recomputed from the chosen module size, so the returned width is what
			// that module size actually produces, not the raw cell dimension.
			return new BarcodeSize(barcodeSizeCalculator.CalculateWidth(moduleSize, barcodeSettings.DoNotRenderChecksum, text), barcodeHeight, moduleSize);
		}
		protected override void UpdateAutoSizeSettings(IBarcodeSettings settings, IBarcodeSize barcodeSize)
		{
			((IBarcode1DSettings)settings).ModuleSize = barcodeSize.ModuleSize;
		}

	}
}
