/*
 * Builds media settings that add four read-only layout and back-side values to the base settings,
 * all fixed once in the constructor. The rotation angle and front-on-back duplication come from
 * the navigator settings, while back-side rotation and the front vertical offset come from the
 * printer settings.
 */
using Ralsalor.Printing;
using Ralsalor.Printing.GridReliant.Model;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public class MkSeriesMediaSettings : MediaSettings, IMkSeriesMediaSettings
    {
        private readonly bool duplicateFrontOnBackSide;
        private readonly bool rotateBackSide;
        private readonly int frontSideVerticalOffset;
        private readonly int layoutRotationAngle;

        public MkSeriesMediaSettings(int height, Margin margin, IMkPrintDialogPrinterSettings printerSettings, decimal scaleLength, decimal scaleHeight, bool isNegative, INavigatorMediaSettings navigatorMediaSettings)
            : base(height, margin, scaleLength, scaleHeight, isNegative, printerSettings)
        {
            layoutRotationAngle = navigatorMediaSettings.LayoutRotationAngle;
            duplicateFrontOnBackSide = navigatorMediaSettings.DuplicateFrontOnBackSide;
            rotateBackSide = printerSettings.RotateBackSide;
            // Sums both vertical deltas, scales by 12 and truncates toward zero. For example, 1.5
            // + 0.25 gives 21, and 0.3 + 0 gives 3.6, stored as 3.
            frontSideVerticalOffset = (int)((printerSettings.ContentStartVerticalDelta + printerSettings.ContentStartVerticalDeltaOnFrontSide) * 12);
        }
        
        public bool DuplicateFrontOnBackSide
        {
            get { return duplicateFrontOnBackSide; }
        }

        public bool RotateBackSide
        {
            get { return rotateBackSide; }
        }

        public int FrontSideVerticalOffset
        {
            get { return frontSideVerticalOffset; }
        }

        public int LayoutRotationAngle
        {
            get { return layoutRotationAngle; }
        }
    }
}
