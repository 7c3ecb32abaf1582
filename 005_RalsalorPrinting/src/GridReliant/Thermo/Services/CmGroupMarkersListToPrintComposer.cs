/*
 * Multi-sector composer for CM media with more than one marker per row, using MarkersPerRow as the
 * sector count; CM media with a single marker per row are accepted by MarkerListToPrintComposer
 * instead.
 */
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public class CmGroupMarkersListToPrintComposer : MultiSectorMarkersListToPrintComposer<ICmMediaDimension>
    {
        public CmGroupMarkersListToPrintComposer(ISerializer serializer) : base(serializer)
        {
        }

        protected override int GetSectorsCount(ICmMediaDimension mediaDimension) => mediaDimension.MarkersPerRow;

        public override bool IsSupported(IMediaDimension dimension) =>
            dimension is ICmMediaDimension cmDimension && cmDimension.MarkersPerRow > 1;
    }
}
