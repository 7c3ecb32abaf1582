using Ralsalor.Common.Models;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Represents print media settings.
    /// </summary>
    public interface IZebraSeriesPrintMediaSettings : IPrintMediaSettings, Ralsalor.Common.Models.IMediaSettings
    {
        /// <summary>
        /// Gets side clearing margin in printing process.
        /// </summary>
        Margin Position { get; }

        /// <summary>
        /// Gets rotation layout angle in degrees.
        /// </summary>
        int LayoutRotationAngle { get; }
    }
}
