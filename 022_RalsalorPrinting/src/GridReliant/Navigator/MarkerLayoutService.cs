/*
 * Layout service for every media dimension that is neither of the two ladder kinds, the exact
 * complement of MarkerForcedLayoutService. Only margin and marker length differ from the base
 * class, and both write straight into the frame settings that the forced service leaves untouched.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class MarkerLayoutService : MarkerLayoutServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerLayoutService"/> class.
        /// </summary>
        /// <param name="markerSettingsFactory">Marker settings factory.</param>
        public MarkerLayoutService(IMarkerSettingsFactory markerSettingsFactory) : base(markerSettingsFactory)
        {
        }

        /// <inheritdoc />
        public override bool IsSupported(IMediaDimension mediaDimension) =>
            !(mediaDimension is ILadderMediaDimension) && !(mediaDimension is IWmLadderMediaDimension);

        /// <inheritdoc />
        public override void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm)
        {
            // Both margins are overwritten together; passing 0 clears a margin.
            var frameSettings = GetFrameSettings(components);
            frameSettings.MarginLeftInMm = leftInMm;
            frameSettings.MarginTopInMm = topInMm;
        }

        /// <inheritdoc />
        public override void ChangeMarkerLength(IList<IComponentSettings> components, decimal height, decimal lengthInMm)
        {
            // The marker length is stored as the frame's Width, and the height argument plays no
            // part.
            GetFrameSettings(components).Width = lengthInMm;
        }
    }
}
