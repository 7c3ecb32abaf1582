/*
 * Collects the calculations that depend on a media dimension. These cover support checks, paper
 * size and total media length, preview and print rotation, and preview margins. It also groups
 * markers and builds a preview view model from marker controllers.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using System.Windows;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    public interface IZebraMediaCommandService
    {
        bool IsSupported(IMediaDimension mediaDimension);

        int CalculatePaperWidth(IMediaDimension mediaDimension);

        /// <summary>
        /// Height depends on the marker as well as the media and is returned as a decimal, while
        /// width is an int taken from the media alone.
        /// </summary>
        decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker);

        /// <summary>
        /// Takes the whole marker list, copy count and sorting mode, and returns the length in
        /// centimetres.
        /// </summary>
        decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers,
            int copies, SortingMode sortingMode);

        int GetPreviewRotateAngle(IMediaDimension mediaDimension);

        int GetPrintRotateAngle(IMediaDimension mediaDimension);

        Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale);

        /// <summary>
        /// Returns groups of markers, each group as an inner list.
        /// </summary>
        IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension);

        IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(IList<Ralsalor.Core.Controller.IMarkerController> controllers, bool showBackSide, bool rotateBackSide, bool doubleSided);
    }
}
