using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// Print media settings of one MK marker: the thermo settings plus the layout rotation and
    /// front duplication of the navigator and the back-side rotation and front offset of the
    /// print dialog, all read once at construction.
    /// </summary>
    public class MkSeriesPrintMediaSettings : PrintMediaSettings, IMkSeriesPrintMediaSettings
    {
        private readonly int _layoutRotationAngle;
        private readonly bool _duplicateFrontOnBackSide;
        private readonly bool _rotateBackSide;
        private readonly int _frontSideVerticalOffset;

        public MkSeriesPrintMediaSettings(int height, Margin margin, IMkPrintDialogPrinterSettings printerSettings, decimal scaleLength, decimal scaleHeight, INavigatorMediaSettings navigatorMediaSettings, bool isAutoSize)
            : base(height, margin, scaleLength, scaleHeight, printerSettings, isAutoSize)
        {
            _layoutRotationAngle = navigatorMediaSettings.LayoutRotationAngle;
            _duplicateFrontOnBackSide = navigatorMediaSettings.DuplicateFrontOnBackSide;
            _rotateBackSide = printerSettings.RotateBackSide;
            // In dots at 12 dots per millimetre, as in MkSeriesMediaSettings.
            _frontSideVerticalOffset = (int)((printerSettings.ContentStartVerticalDelta + printerSettings.ContentStartVerticalDeltaOnFrontSide) * 12);
        }

        public int LayoutRotationAngle => _layoutRotationAngle;

        public bool DuplicateFrontOnBackSide => _duplicateFrontOnBackSide;

        public bool RotateBackSide => _rotateBackSide;

        public int FrontSideVerticalOffset => _frontSideVerticalOffset;
    }
}
