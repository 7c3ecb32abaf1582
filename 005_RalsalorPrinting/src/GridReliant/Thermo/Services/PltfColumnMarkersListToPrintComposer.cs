/*
 * Multi-sector composer for PFL media with more than one column, using ColumnsCount as the sectors
 * per row; single-column PFL media go to MarkerListToPrintComposer.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public class PltfColumnMarkersListToPrintComposer : MultiSectorMarkersListToPrintComposer<IPflMediaDimension>
    {
        public PltfColumnMarkersListToPrintComposer(ISerializer serializer) : base(serializer)
        {
        }

        protected override int GetSectorsCount(IPflMediaDimension mediaDimension) => mediaDimension.ColumnsCount;

        public override bool IsSupported(IMediaDimension dimension) =>
            dimension is IPflMediaDimension pflDimension && pflDimension.ColumnsCount > 1;
    }
}
