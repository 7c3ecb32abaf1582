/*
 * Read-only print media settings contract. It adds a layout rotation angle, duplication of the
 * front onto the back side, back-side rotation and a front-side vertical offset.
 */
using Ralsalor.Common.Models;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using IMediaSettings = Ralsalor.Common.Models.IMediaSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public interface IMkSeriesPrintMediaSettings : IPrintMediaSettings, IMediaSettings
    {
        int LayoutRotationAngle { get; }

        bool DuplicateFrontOnBackSide { get; }

        bool RotateBackSide { get; }

        int FrontSideVerticalOffset { get; }
    }
}
