/*
 * Builds the thermal module's composers in a Unity container and checks the marker order that the
 * first composer supporting each media dimension produces for two one-copy markers printed twice.
 * ComposeMarkers serializes a frame carrying the cut option into the document's template, picks
 * the composer and returns its list. Compose reduces that list to ids, where -1 marks a void
 * padding marker. Plain media only repeats the set or each marker, while ladder media pads rows of
 * three sectors.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo;
using Xunit;

namespace Ralsalor.Tests.P005
{
    /// <summary>
    /// The composers as the thermal module registers them; a printing service takes the first one
    /// that supports the media dimension.
    /// </summary>
    public class MarkerListComposerTests
    {
        /// <summary>
        /// The same instance writes the template content and is registered in each test's
        /// container.
        /// </summary>
        private static readonly ISerializer Serializer = new Serializer(new SerializationMappings());

        [Fact]
        public void PlainMedia_RepeatsTheSetOrEachMarkerByCollation()
        {
            var a = new Marker { Id = 1, NumberOfCopies = 1 };
            var b = new Marker { Id = 2, NumberOfCopies = 1 };

            // Uncollated repeats the whole set once per copy (1,2 then 1,2), while collated
            // repeats each marker in place (1,1 then 2,2).
            Assert.Equal(new[] { 1, 2, 1, 2 }, Compose(new MediaDimension(), CutOption.None, SortingMode.Uncollated, a, b));
            Assert.Equal(new[] { 1, 1, 2, 2 }, Compose(new MediaDimension(), CutOption.None, SortingMode.Collated, a, b));
        }

        [Fact]
        public void LadderMedia_PadsRowsWithVoidMarkers()
        {
            // MarkerBlockSectorsCount sets the row length that the padding counts against, three
            // sectors here.
            var ladder = new LadderMediaDimension { MarkerBlockSectorsCount = 3 };
            var a = new Marker { Id = 1, NumberOfCopies = 1 };
            var b = new Marker { Id = 2, NumberOfCopies = 1 };

            // Uncollated: each copy of the set is padded to a full row of three.
            Assert.Equal(new[] { 1, 2, -1, 1, 2, -1 }, Compose(ladder, CutOption.None, SortingMode.Uncollated, a, b));
            // Collated: 2 labels x 2 copies fill 4 sectors, so one void marker of 2 closes the row.
            var collated = ComposeMarkers(ladder, CutOption.None, SortingMode.Collated, a, b);
            Assert.Equal(new[] { 1, 1, 2, 2, -1 }, collated.Select(m => m.Id));
            Assert.Equal(2, collated.Last().NumberOfCopies);
        }

        [Fact]
        public void LadderMedia_CutAfterLabel_StartsNextLabelOnNewRow()
        {
            var ladder = new LadderMediaDimension { MarkerBlockSectorsCount = 3 };
            var a = new Marker { Id = 1, NumberOfCopies = 1 };
            var b = new Marker { Id = 2, NumberOfCopies = 1 };

            // Uncollated with cut: each label takes one sector and a void marker fills the rest of
            // its row, so each copy of the set yields 1,-1,2,-1.
            Assert.Equal(new[] { 1, -1, 2, -1, 1, -1, 2, -1 }, Compose(ladder, CutOption.Cut, SortingMode.Uncollated, a, b));
            // Collated: the padding after each label is dropped, and the labels after it still print.
            Assert.Equal(new[] { 1, 1, 2, 2, -1 }, Compose(ladder, CutOption.Cut, SortingMode.Collated, a, b));
        }

        private static int[] Compose(IMediaDimension dimension, CutOption cut, SortingMode sorting, params IMarker[] markers) =>
            ComposeMarkers(dimension, cut, sorting, markers).Select(m => m.Id).ToArray();

        private static List<IMarker> ComposeMarkers(IMediaDimension dimension, CutOption cut, SortingMode sorting, params IMarker[] markers)
        {
            var container = new UnityContainerExtension();
            container.RegisterInstance<ISerializer>(Serializer);
            new GridReliantThermoModule(new EventAggregator()).RegisterTypes(container);
            // Resolved fresh on every call, after the shared serializer is registered, so the
            // tests share no composer instances.
            var composers = container.Resolve<IMarkerListComposer[]>();

            // The cut option is set only on this frame, which reaches the composer serialized as
            // the template's list of component settings.
            var frame = new FrameSettings(new List<decimal> { 100 }, new List<decimal> { 100 }) { CutOption = cut };
            var document = new MarkingDocument
            {
                MarkerTemplate = new MarkerTemplate { Content = Serializer.Serialize<IList<IComponentSettings>>(new List<IComponentSettings> { frame }) }
            };
            var composer = composers.First(c => c.IsSupported(dimension));
            // The 2 passed here is what makes each set appear twice in the expected ids.
            return composer.CreateMarkersListToPrint(markers, document, dimension, false, 2, sorting, null).ToList();
        }
    }
}
