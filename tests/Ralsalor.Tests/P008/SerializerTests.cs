/*
 * Round-trips a list typed by an interface through the serializer. It then adds a name mapping to
 * the same mappings object and reads the same JSON again, expecting the mapped type to come back.
 */
using System.Collections.Generic;
using Norbeza.Infrastructure.Serializers;
using Xunit;

namespace Ralsalor.Tests.P008
{
    public class SerializerTests
    {
        public interface IShape { }
        public class Square : IShape { public int Side { get; set; } }
        public class OldSquare : IShape { public int Side { get; set; } }

        [Fact]
        public void InterfaceListRoundTripsThroughTypeNames_AndMappedNamesReadAsTheirNewType()
        {
            var mappings = new SerializationMappings();
            var serializer = new Serializer(mappings);
            var json = serializer.Serialize<List<IShape>>(new List<IShape> { new Square { Side = 3 } });

            var back = serializer.Deserialize<List<IShape>>(json);
            Assert.Equal(3, Assert.IsType<Square>(back[0]).Side);

            // Keyed by full type name; the serializer, built earlier, still sees this entry added
            // after its construction.
            mappings.Mappings[typeof(Square).FullName] = typeof(OldSquare);
            Assert.IsType<OldSquare>(serializer.Deserialize<List<IShape>>(json)[0]);
        }
    }
}
