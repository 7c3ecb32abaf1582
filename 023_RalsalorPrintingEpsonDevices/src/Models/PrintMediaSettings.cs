/*
 * Fixed media settings for Epson printing, built once from a height, a margin and the dialog
 * printer settings, then only read. The resolution reference and margin edges are copied at
 * construction, so assigning a new Resolution on the printer settings later does not change this
 * object.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;
using System;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    public class PrintMediaSettings : IPrintMediaSettings
    {
        private const bool autoSize = false;

        private readonly int height;
        private readonly int marginLeft;
        private readonly int marginTop;
        private readonly Margin margin;
        private readonly IResolution resolution;
        private readonly IPrintDialogPrinterSettings printerSettings;

        public PrintMediaSettings(int height, Margin margin, IPrintDialogPrinterSettings printerSettings)
        {
            this.height = height;
            this.margin = margin;
            this.printerSettings = printerSettings;

            resolution = printerSettings.Resolution;

            marginLeft = margin.Left;
            marginTop = margin.Top;
        }

        public int Height => height;

        public int MarginLeft => marginLeft;

        public int MarginTop => marginTop;

        public Margin Margin => margin;

        public decimal ScaleLength => 100;

        public decimal ScaleHeight => 100;

        /// <summary>
        /// Auto size is always off and setting it throws NotSupportedException; scale stays at 100
        /// on both axes.
        /// </summary>
        public bool IsAutoSize
        {
            get => autoSize;
            set => throw new NotSupportedException("Not supported!");
        }

        public IResolution Resolution => resolution;

        public IPrintDialogPrinterSettings PrinterSettings => printerSettings;
    }
}
