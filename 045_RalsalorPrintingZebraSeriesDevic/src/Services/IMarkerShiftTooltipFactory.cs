using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.ViewModels;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    /// <summary>
    /// Represents marker shift tooltip factory.
    /// </summary>
    public interface IMarkerShiftTooltipFactory
    {
        /// <summary>
        /// Creates a new marker shift tooltip.
        /// </summary>
        /// <param name="dimension">The printer dimension.</param>
        /// <returns>Marker shift tooltip.</returns>
        IMarkerShiftTooltipViewModel CreateViewModel(IMediaDimension dimension);
    }
}
