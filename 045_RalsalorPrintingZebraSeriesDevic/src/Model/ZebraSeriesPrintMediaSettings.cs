using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Zebra series print media settings.
    /// </summary>
    public class ZebraSeriesPrintMediaSettings : PrintMediaSettings, IZebraSeriesPrintMediaSettings
    {
        #region Member variables

        /// <summary>
        /// The position is held apart from the margin passed to the base class and is fixed at
        /// construction.
        /// </summary>
        private readonly Margin _position;
        private readonly int _layoutRotationAngle;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Ralsalor.Printing.ZebraSeriesDevices.Model.ZebraSeriesPrintMediaSettings"/> class.
        /// </summary>
        /// <param name="height">Height</param>
        /// <param name="margin">Margin</param>
        /// <param name="position">Position</param>
        /// <param name="printerSettings">Printer settings</param>
        /// <param name="navigatorMediaSettings">Navigator media settings</param>
        /// <param name="isAutoSize">Is auto size</param>
        public ZebraSeriesPrintMediaSettings(int height, Margin margin, Margin position, IPrintDialogPrinterSettings printerSettings, INavigatorMediaSettings navigatorMediaSettings, bool isAutoSize)
            : base(height, margin, 100m, 100m, printerSettings, isAutoSize)
        {
            // Store the position.
            _position = position;
            // The angle is copied once here, so later changes to the navigator media settings are
            // not seen by this instance.
            _layoutRotationAngle = navigatorMediaSettings.LayoutRotationAngle;
        }

        #endregion

        #region IZebraSeriesPrintMediaSettings implementation

        /// <summary>
        /// Gets the position.
        /// </summary>
        public Margin Position
        {
            get
            {
                return _position;
            }
        }

        /// <summary>
        /// Gets the layout rotation angle.
        /// </summary>
        public int LayoutRotationAngle
        {
            get
            {
                return _layoutRotationAngle;
            }
        }

        #endregion
    }
}
