/*
 * Shared base for the Zebra media command services. It builds the preview view model from the
 * controllers and PreviewTemplateName alone, defaults the print rotation to 0 for subclasses to
 * override, and holds a dots-per-millimetre factor of 12 that the PFL service uses for its preview
 * margins.
 */
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    public abstract class MediaCommandServiceBase
    {
        public virtual string PreviewTemplateName => TemplateName;

        public IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(IList<IMarkerController> controllers, bool showBackSide, bool rotateBackSide, bool doubleSided) =>
            new ZebraMarkerPreviewViewModel(controllers, PreviewTemplateName);

        public virtual int GetPrintRotateAngle(IMediaDimension mediaDimension) => 0;

        protected int DotsPerMillimeter = 12;

        private readonly string TemplateName = "ZebraMarkerPreview";
    }
}
