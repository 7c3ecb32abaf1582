/*
 * Carries the layout values used to render marker content: pixel height after margins, margin,
 * scale factors, negative flag and back-side options. PrintingTemplateService builds it and passes
 * it to the printer commands service.
 */
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class MediaSettings
    {
        public MediaSettings(int height, Margin margin, bool duplicateFrontOnBackSide, IMkPrintDialogPrinterSettings printerSettings, decimal scaleLength, decimal scaleHeight, bool isNegative)
        {
            Height = height;
            Margin = margin;
            DuplicateFrontOnBackSide = duplicateFrontOnBackSide;
            // printerSettings must not be null; only RotateBackSide and the two vertical deltas
            // are read from it.
            RotateBackSide = printerSettings.RotateBackSide;
            ScaleLength = scaleLength;
            ScaleHeight = scaleHeight;
            IsNegative = isNegative;
            // Both deltas are read through a cast to IMkStorablePrinterSettings, so settings that
            // do not implement it throw InvalidCastException. Their sum times 12 is truncated
            // toward zero, for example 0.5 + 0.25 = 0.75, times 12 gives 9.
            FrontSideVerticalOffset = (int) ((((IMkStorablePrinterSettings)printerSettings).ContentStartVerticalDelta + ((IMkStorablePrinterSettings)printerSettings).ContentStartVerticalDeltaOnFrontSide) * 12);
        }

        public int Height { get; }
        public Margin Margin { get; }
        public bool DuplicateFrontOnBackSide { get; }
        public bool RotateBackSide { get; }
        public decimal ScaleLength { get; }
        public decimal ScaleHeight { get; }
        public int FrontSideVerticalOffset { get; }
        public bool IsNegative { get; }
    }
}
