/*
 * Supplies the shared pieces of the media command services: a dots-per-millimetre value, a length
 * divisor, and the preview view model built from an overridable template name. It also maps a
 * media sensor id to a ribbon sensor string.
 */
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public abstract class MediaCommandServiceBase
    {
        protected int DotsPerMillimeter = 12;

        /// <summary>
        /// Media sizes are stored in tenths of a millimetre; dividing by this gives millimetres.
        /// </summary>
        protected const decimal LengthMillimeterToCentimeterScalarConverter = 10m;

        private readonly string previewTemplateName = "SingleTicket";

        /// <summary>
        /// GenerateMarkerPreviewViewModel reads this property rather than the field, so an override
        /// here changes the template used for the preview.
        /// </summary>
        public virtual string PreviewTemplateName => previewTemplateName;

        public virtual IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(IList<IMarkerController> controllers,
            bool showBackSide, bool rotateBackSide, bool doubleSided)
        {
            // The doubleSided argument is not passed to the view model, only showBackSide and
            // rotateBackSide.
            return new MkMarkerPreviewViewModel(controllers, PreviewTemplateName, showBackSide, rotateBackSide);
        }

        /// <summary>
        /// Only sensor ids 2, 3 and 4 map to a ribbon name, and any other id returns string.Empty.
        /// A null dimension or Sensor throws when the Id is read.
        /// </summary>
        protected static string DetermineSensor(IMediaDimension mediaDimension)
        {
            return mediaDimension.Sensor.Id switch
            {
                4 => "RIBBON_TAYMAN",
                3 => "RIBBON_REFLEX",
                2 => "RIBBON_GAP",
                _ => string.Empty,
            };
        }
    }
}
