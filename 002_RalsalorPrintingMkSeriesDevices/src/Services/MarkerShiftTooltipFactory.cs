using System;
using System.Linq;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Builds the marker shift tooltip of the print dialog, turned when the media's preview is
    /// turned sideways.
    /// </summary>
    public class MarkerShiftTooltipFactory : IMarkerShiftTooltipFactory
    {
        private readonly IMediaCommandService[] _mediaCommandServices;
        private readonly Func<IMarkerShiftTooltipViewModel> _createViewModel;

        public MarkerShiftTooltipFactory(IMediaCommandService[] mediaCommandServices, Func<IMarkerShiftTooltipViewModel> createViewModel)
        {
            _mediaCommandServices = mediaCommandServices;
            _createViewModel = createViewModel;
        }

        /// <summary>
        /// Only quarter turns count: 90 and 270 give a rotated tooltip. Media no service takes give
        /// an unturned one.
        /// </summary>
        public IMarkerShiftTooltipViewModel CreateViewModel(IMediaDimension dimension)
        {
            var angle = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(dimension))?.GetPreviewRotateAngle(dimension) ?? 0;
            var result = _createViewModel();
            result.IsRotated = angle % 180 != 0;
            return result;
        }
    }
}
