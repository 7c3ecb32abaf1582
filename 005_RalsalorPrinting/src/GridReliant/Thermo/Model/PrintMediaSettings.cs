/*
 * Immutable print media values for one thermal job, except IsAutoSize, which stays settable. The
 * constructor reads the resolution and the left and top margins once, and the properties return
 * those stored values afterwards.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Model
{
    /// <summary>
    /// Print media settings of a thermal print job; the resolution is the printer's and the left
    /// and top margins are copied from the margin at construction.
    /// </summary>
    public class PrintMediaSettings : IPrintMediaSettings
    {
        private readonly int _height;
        private readonly int _left;
        private readonly int _top;
        private readonly Margin _margin;
        private readonly decimal _scaleLength;
        private readonly decimal _scaleHeight;
        private readonly IResolution _resolution;
        private readonly IPrintDialogPrinterSettings _printerSettings;

        /// <summary>
        /// printerSettings must not be null, because its Resolution is read right here.
        /// </summary>
        public PrintMediaSettings(int height, Margin margin, decimal scaleLength, decimal scaleHeight, IPrintDialogPrinterSettings printerSettings, bool isAutoSize)
        {
            _height = height;
            _margin = margin;
            _scaleLength = scaleLength;
            _scaleHeight = scaleHeight;
            _printerSettings = printerSettings;
            // Resolution is read only once, so if printerSettings later reports a different
            // resolution, this object keeps the earlier one.
            _resolution = printerSettings.Resolution;
            // MarginLeft and MarginTop keep these values even if the Margin instance reports
            // others later.
            _left = margin.Left;
            _top = margin.Top;
            IsAutoSize = isAutoSize;
        }

        public int Height => _height;

        public int MarginLeft => _left;

        public int MarginTop => _top;

        public Margin Margin => _margin;

        public decimal ScaleLength => _scaleLength;

        public decimal ScaleHeight => _scaleHeight;

        /// <summary>
        /// This is the only member that can change after construction.
        /// </summary>
        public bool IsAutoSize { get; set; }

        public IResolution Resolution => _resolution;

        public IPrintDialogPrinterSettings PrinterSettings => _printerSettings;
    }
}
