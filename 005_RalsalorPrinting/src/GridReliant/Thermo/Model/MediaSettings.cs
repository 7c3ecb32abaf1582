/*
 * Immutable IMediaSettings: the constructor copies each argument into a readonly field, and each
 * property returns its field unchanged, so the values stay fixed once the object is built.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Model
{
    public class MediaSettings : IMediaSettings
    {
        private readonly int _height;
        private readonly Margin _margin;
        private readonly decimal _scaleLength;
        private readonly decimal _scaleHeight;
        private readonly bool _isNegative;
        private readonly IPrintDialogPrinterSettings _printerSettings;


        /// <summary>
        /// There is no validation here, so null printer settings or zero or negative scales pass
        /// straight through to every reader of these properties.
        /// </summary>
        public MediaSettings(int height, Margin margin, decimal scaleLength, decimal scaleHeight, bool isNegative, IPrintDialogPrinterSettings printerSettings)
        {
            _height = height;
            _margin = margin;
            _scaleLength = scaleLength;
            _scaleHeight = scaleHeight;
            _isNegative = isNegative;
            _printerSettings = printerSettings;
        }

        public int Height => _height;

        public Margin Margin => _margin;

        public decimal ScaleLength => _scaleLength;

        public decimal ScaleHeight => _scaleHeight;

        public bool IsNegative => _isNegative;

        public IPrintDialogPrinterSettings PrinterSettings => _printerSettings;
    }

}
