/*
 * Draws a one-dimensional barcode onto a graphics surface. It builds a Telerik barcode control for
 * the settings' code type, sets its text and display flags, and has the base class lay it out and
 * export it as a PNG bitmap, which is then drawn at the origin. Callers check IsSupported before
 * Render, because Render casts the settings without testing them.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Rendering.Drawing;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Barcode;
using BarcodeType = Norbeza.Core.Components.Enums.BarcodeType;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IBarcode1DSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcode1DSettings;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class Barcode1DRenderer : BarcodeRendererBase, Ralsalor.Common.Services.IBarcodeRenderer
	{
		/// <summary>
		/// Factories rather than instances, so each Render call gets a new control; only these
		/// three code types produce one.
		/// </summary>
		private readonly IDictionary<BarcodeType, Func<BarcodeBase>> barcodesMap = new Dictionary<BarcodeType, Func<BarcodeBase>>
		{
			{ BarcodeType.Code11, () => new RadBarcode11() },
			{ BarcodeType.Postnet, () => new RadBarcodePostnet() },
			{ BarcodeType.Code25Standard, () => new RadBarcode25Standard() }
		};

		public Barcode1DRenderer(IElementExporter elementExporter) : base(elementExporter)
		{
		}

		public bool IsSupported(IBarcodeSettings settings)
		{
			var barcodeSettings = settings as IBarcode1DSettings;

			// Only 1D settings whose code type is listed in DeprecatedBarcodeTypes give true; any
			// other settings object, including null, gives false.
			return barcodeSettings != null && DeprecatedBarcodeTypes.Contains(barcodeSettings.CodeType);
		}

		public void Render(Ralsalor.Common.Graphics.IGraphicsWrapper graphics, IBarcodeSettings settings, string content, Ralsalor.Common.Models.IResolution resolution)
		{
			// A direct cast, so settings that are not IBarcode1DSettings throw
			// InvalidCastException here.
			var barcodeSettings = (IBarcode1DSettings) settings;

			BarcodeBase barcode = null;

			if (barcodesMap.TryGetValue(barcodeSettings.CodeType, out Func<BarcodeBase> createBarcodedFunctionDelegate))
			{
				barcode = createBarcodedFunctionDelegate();
				barcode.Text = content;
				barcode.ShowChecksum = barcodeSettings.ShowChecksum;
				barcode.ShowText = barcodeSettings.ShowText;
			}
			
			var img = new DrawingGraphicsImage(ExportToPng(barcode, barcodeSettings, resolution));

			// The bitmap is drawn at (0, 0) at its own pixel width and height, with no scaling
			// here.
			graphics.DrawImage(img, 0, 0, img.Width, img.Height);
		}
	}
}
