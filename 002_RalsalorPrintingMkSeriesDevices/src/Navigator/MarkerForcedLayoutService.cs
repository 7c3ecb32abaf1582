/*
 * Layout service for a fixed set of six media type codes, built on MarkerLayoutServiceBase with
 * the settings factory handed to the base. IsSupported checks a code against that set, and the
 * margin and marker length overrides leave the components as they are.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MarkerForcedLayoutService : MarkerLayoutServiceBase, IMarkerLayoutService
    {
        /// <summary>
        /// Codes are matched by default string equality, so a code must match one of these entries
        /// exactly, including case.
        /// </summary>
        private readonly IList<string> _codes = new List<string>()
        {
            MediaTypeCode.Sg,
            MediaTypeCode.Ms,
            MediaTypeCode.Hf,
            MediaTypeCode.Nf,
            MediaTypeCode.Ef,
            MediaTypeCode.Et,
        };

        public MarkerForcedLayoutService(IMarkerSettingsFactory markerSettingsFactory)
            : base(markerSettingsFactory)
        {
        }

        public override bool IsSupported(string mediaTypeCode)
        {
            return _codes.Contains(mediaTypeCode);
        }

        public override void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm)
        {
        }

        public override void ChangeMarkerLength(IList<IComponentSettings> components, decimal height, decimal lengthInMm)
        {
        }
    }
}
