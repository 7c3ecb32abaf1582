/*
 * Extends the shared media settings contract with a position margin and an integer layout rotation
 * angle, both read-only.
 */
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    public interface IZebraSeriesMediaSettings : IMediaSettings
    {
        Margin Position { get; }
        int LayoutRotationAngle { get; }
    }
}
