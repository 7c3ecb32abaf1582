/*
 * Builds the marker-shift tooltip view model and marks it as rotated when the media command
 * service for the dimension reports a preview rotation that is not a multiple of 180 degrees.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.ViewModels;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService;
using System;
using System.Linq;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class MarkerShiftTooltipFactory: IMarkerShiftTooltipFactory
    {
        private readonly IZebraMediaCommandService[] _mediaCommandServices;
        private readonly Func<IMarkerShiftTooltipViewModel> _createViewModel;

        public MarkerShiftTooltipFactory(IZebraMediaCommandService[] mediaCommandServices,
            Func<IMarkerShiftTooltipViewModel> createViewModel)
        {
            _mediaCommandServices = mediaCommandServices;
            _createViewModel = createViewModel;
        }

        public IMarkerShiftTooltipViewModel CreateViewModel(IMediaDimension dimension)
        {
            // SingleOrDefault throws if more than one service supports the dimension; if none
            // supports it, the angle falls back to 0.
            int angle = _mediaCommandServices
                            .SingleOrDefault(x => x.IsSupported(dimension)) 
                            ?.GetPreviewRotateAngle(dimension)
                        ?? 0;

            var result = _createViewModel();
            // For example, 90 or 270 give true and 0 or 180 give false; -90 % 180 is -90, so it
            // also counts as rotated.
            result.IsRotated = angle % 180 != 0;
            return result;
        }
    }
}
