/*
 * Holds print media settings: height and margin come from the caller, resolution comes from the
 * printer settings, and scale and auto-size are fixed.
 */
#region

using Ralsalor.Common.Models;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Core.Printing;
using System;

#endregion

namespace Ralsalor.Printing.EngravingDevices.Model
{
	public class PrintMediaSettings : IPrintMediaSettings
	{
		private const bool DefaultIsAutoSize = false;
		private readonly int _height;
		private readonly int _left;
		private readonly int _top;
		private readonly Margin _margin;
		private readonly IResolution _resolution;
		private readonly IPrintDialogPrinterSettings _printerSettings;


		/// <summary>
		/// A null printerSettings throws NullReferenceException when Resolution is read.
		/// </summary>
		public PrintMediaSettings(int height, Margin margin, IPrintDialogPrinterSettings printerSettings)
		{
			_height = height;
			_margin = margin;
			_printerSettings = printerSettings;
			// Taken once at construction, along with the margin's left and top below.
			_resolution = printerSettings.Resolution;
			_left = margin.Left;
			_top = margin.Top;
		}

		public int Height => _height;

		public int MarginLeft => _left;

		public int MarginTop => _top;

		public Margin Margin => _margin;

		/// <summary>
		/// Scale is fixed at 100 for both axes.
		/// </summary>
		public decimal ScaleLength => 100;

		public decimal ScaleHeight => 100;

		public bool IsAutoSize
		{
			get => DefaultIsAutoSize;
			// Auto-size is always false, and any attempt to set it throws NotSupportedException.
			set => throw new NotSupportedException(nameof(IsAutoSize));
		}

		public IResolution Resolution => _resolution;

		public IPrintDialogPrinterSettings PrinterSettings => _printerSettings;
	}
}
