/*
 * Multi-sector composer for every ladder media dimension, whatever its size;
 * MarkerBlockSectorsCount is the sector count that row padding rounds up to.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public class LadderMarkersListToPrintComposer : MultiSectorMarkersListToPrintComposer<ILadderMediaDimension>
    {
        public LadderMarkersListToPrintComposer(ISerializer serializer) : base(serializer)
        {
        }

        protected override int GetSectorsCount(ILadderMediaDimension mediaDimension) => mediaDimension.MarkerBlockSectorsCount;

        public override bool IsSupported(IMediaDimension dimension) => dimension is ILadderMediaDimension;
    }
}
