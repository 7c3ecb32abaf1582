/*
 * Fits the multi-sector composer to ladder media. The sector count comes from the dimension's
 * MarkerBlockSectorsCount, and IsSupported accepts only dimensions implementing
 * IWmLadderMediaDimension.
 */
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Services {
    public class WmLadderMarkersListToPrintComposer : MultiSectorMarkersListToPrintComposer<IWmLadderMediaDimension> {
        public WmLadderMarkersListToPrintComposer(ISerializer serializer) : base(serializer) {
        }

        protected override int GetSectorsCount(IWmLadderMediaDimension mediaDimension) {
            return mediaDimension.MarkerBlockSectorsCount;
        }

        public override bool IsSupported(IMediaDimension dimension) {
            return dimension is IWmLadderMediaDimension;
        }
    }
}
