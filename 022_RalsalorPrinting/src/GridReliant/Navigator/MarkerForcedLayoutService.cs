using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    /// <summary>
    /// Layout for ladder media, where the frame's margin and length are fixed by the media and
    /// edits to them are ignored.
    /// </summary>
    public class MarkerForcedLayoutService : MarkerLayoutServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerForcedLayoutService"/> class.
        /// </summary>
        /// <param name="markerSettingsFactory">Marker settings factory.</param>
        public MarkerForcedLayoutService(IMarkerSettingsFactory markerSettingsFactory) : base(markerSettingsFactory)
        {
        }

        /// <inheritdoc />
        public override bool IsSupported(IMediaDimension mediaDimension) =>
            mediaDimension is ILadderMediaDimension || mediaDimension is IWmLadderMediaDimension;

        /// <inheritdoc />
        public override void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm, decimal topInMm)
        {
            // This cannot be changed for the layout service 
        }

        /// <inheritdoc />
        public override void ChangeMarkerLength(IList<IComponentSettings> components, decimal height, decimal lengthInMm)
        {
            // This cannot be changed for the layout service 
        }
    }
}
