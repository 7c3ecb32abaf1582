/*
 * Checks that each kind of media dimension gets its description from exactly one of three
 * builders. The UI culture is set to the invariant culture so the resource labels are stable, and
 * it is restored afterwards.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Domain.Entities.AppSettings;
using Xunit;

namespace Ralsalor.Tests.P015
{
    public class MediaDimensionDescriptionTests
    {
        // The builders 031 registers, of which exactly one takes each dimension.
        private static readonly IMediaDimensionDescriptionBuilder[] Builders =
        {
            new DefaultDimensionDescriptionBuilder(), new PoMediaDimensionDescriptionBuilder(), new CmMediaDimensionDescriptionBuilder()
        };

        /// <summary>
        /// Single throws when no builder or more than one builder supports the dimension, so each
        /// case also checks that the builders do not overlap.
        /// </summary>
        private static string Describe(IMediaDimension dimension) => Builders.Single(b => b.IsSupported(dimension)).Build(dimension);

        [Fact]
        public void TubeAndContinuousMedia_AreDescribedByTheirOwnBuilders_WithLabelsFromTheResources()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("Diameter: 2-5.5; Cross-section: 1.5", Describe(new PoMediaDimension { DiameterMin = 2, DiameterMax = 5.5, CrossSection = 1.5 }));
                // Sizes are rounded to 5 (width) and floored to 5 (height), except the listed code.
                Assert.Equal("125x125", Describe(new CmMediaDimension { Code = "X", MediaWidth = 1260, MediaHeight = 1299 }));
                // The same 1260 x 1299 sizes give 125x125 for code X but stay 126x129.9 for
                // BL_POLE_S, with the width printed first.
                Assert.Equal("126x129.9", Describe(new CmMediaDimension { Code = MediaSizeCodes.BL_POLE_S, MediaWidth = 1260, MediaHeight = 1299 }));
                // The default builder divides by ten and prints the height, 9, before the width,
                // 12.
                Assert.Equal("9x12", Describe(new MediaDimension { MediaHeight = 90, MediaWidth = 120 }));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
