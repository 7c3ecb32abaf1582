/*
 * Factory contract that builds a marker-shift tooltip view model for a given media dimension.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IMarkerShiftTooltipFactory
    {
        IMarkerShiftTooltipViewModel CreateViewModel(IMediaDimension dimension);
    }
}
