/*
 * Layout service for a list of media type codes that also holds null, so a request with no media
 * type code counts as supported. IsSupported tests membership in that list. The two change methods
 * get frame settings from the components through ExtractFrameSettings and write the new values
 * onto them.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MarkerLayoutService : MarkerLayoutServiceBase, IMarkerLayoutService
    {
        private readonly IList<string> _codes = new List<string>()
        {
            MediaTypeCode.Phz,
            MediaTypeCode.Phzf,
            MediaTypeCode.Po,
            MediaTypeCode.Poz,
            MediaTypeCode.Pp,
            MediaTypeCode.Ppa,
            MediaTypeCode.RalsalorPl,
            MediaTypeCode.RalsalorPll,
            MediaTypeCode.Ppq,
            MediaTypeCode.Epl,
            MediaTypeCode.Epf,
            MediaTypeCode.Plt,
            MediaTypeCode.Pwt,
            MediaTypeCode.Hs,
            MediaTypeCode.Cmd,
            MediaTypeCode.Cmt,
            MediaTypeCode.Cml,
            MediaTypeCode.Cmm,
            MediaTypeCode.Cmz,
            MediaTypeCode.Cmc,
            null,
        };

        public MarkerLayoutService(IMarkerSettingsFactory markerSettingsFactory)
            : base(markerSettingsFactory)
        {
        }

        public override bool IsSupported(string mediaTypeCode)
        {
            // Contains uses default string equality, so matching is exact and case-sensitive, and
            // a null code matches the null entry in the list.
            return _codes.Contains(mediaTypeCode);
        }

        /// <summary>
        /// Writes both margins in millimetres onto the frame settings, so leftInMm 5 and topInMm 3
        /// give MarginLeftInMm 5 and MarginTopInMm 3.
        /// </summary>
        public override void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm)
        {
            var frameSettings = ExtractFrameSettings(components);
            frameSettings.MarginLeftInMm = leftInMm;
            frameSettings.MarginTopInMm = topInMm;
        }

        /// <summary>
        /// The marker length becomes the frame Width, so lengthInMm 40 sets Width to 40.
        /// </summary>
        public override void ChangeMarkerLength(IList<IComponentSettings> components, decimal height, decimal lengthInMm)
        {
            var frameSettings = ExtractFrameSettings(components);
            frameSettings.Width = lengthInMm;
        }
    }
}
