/*
 * Media settings that add a position margin and a rotation angle to the base settings. The
 * constructor fills the base from its arguments and copies the angle out of the navigator
 * settings.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    public class ZebraSeriesMediaSettings : MediaSettings, IZebraSeriesMediaSettings
    {
        private readonly Margin position;
        private readonly int layoutRotationAngle;

        /// <summary>
        /// The base's third and fourth arguments are fixed at 100m, so callers cannot set them.
        /// </summary>
        public ZebraSeriesMediaSettings(int height, Margin margin, Margin position, bool isNegative, IPrintDialogPrinterSettings printerSettings, INavigatorMediaSettings navigatorMediaSettings)
            : base(height, margin, 100m, 100m, isNegative, printerSettings)
        {
            this.position = position;
            // The angle is read once here, and a null navigatorMediaSettings throws
            // NullReferenceException.
            layoutRotationAngle = navigatorMediaSettings.LayoutRotationAngle;
        }

        public Margin Position => position;
        public int LayoutRotationAngle => layoutRotationAngle;
    }
}
