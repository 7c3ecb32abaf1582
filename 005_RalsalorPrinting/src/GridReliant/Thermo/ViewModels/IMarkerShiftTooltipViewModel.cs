/*
 * Exposes a settable rotation flag for a marker shift tooltip view model.
 */
namespace Ralsalor.Printing.GridReliant.Thermo.ViewModels
{
    public interface IMarkerShiftTooltipViewModel
    {
        bool IsRotated { get; set; }
    }
}
