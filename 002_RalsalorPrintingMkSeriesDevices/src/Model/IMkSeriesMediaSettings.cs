/*
 * Extends the base media settings with layout rotation, back-side duplication and rotation, and a
 * front-side vertical offset.
 */
using Ralsalor.Printing.GridReliant.Thermo.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public interface IMkSeriesMediaSettings : IMediaSettings
    {
        int LayoutRotationAngle { get; }

        bool DuplicateFrontOnBackSide { get; }

        bool RotateBackSide { get; }

        int FrontSideVerticalOffset { get; }
    }
}
