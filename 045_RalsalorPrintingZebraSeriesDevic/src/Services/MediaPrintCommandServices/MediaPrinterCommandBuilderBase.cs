/*
 * Maps a media dimension's sensor id to the MediaTracking value that the Zebra media builders pass
 * into their header commands.
 */
namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices
{
    using Model;
    using global::Ralsalor.Domain.Entities.AppSettings;

    public abstract class MediaPrinterCommandBuilderBase
    {
        protected static MediaTracking DetermineSensor(IMediaDimension mediaDimension)
        {
            switch (mediaDimension.Sensor.Id)
            {
                case 2:
                    return MediaTracking.N;
                case 4:
                    return MediaTracking.M;
                case 3:
                    return MediaTracking.W;
                // Any id other than 2, 3 or 4 falls back to A.
                default:
                    return MediaTracking.A;
            }
        }
    }
}
