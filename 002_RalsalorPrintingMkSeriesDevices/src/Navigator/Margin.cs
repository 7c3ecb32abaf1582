/*
 * Immutable top and left margin pair that the generator builds from its public arguments and hands
 * to the factory's frame settings calls.
 */
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    class Margin
    {
        public Margin(decimal marginTop, decimal marginLeft) {
            MarginTop = marginTop;
            MarginLeft = marginLeft;
        }

        public decimal MarginTop { get; }

        public decimal MarginLeft { get; }
    }
}
