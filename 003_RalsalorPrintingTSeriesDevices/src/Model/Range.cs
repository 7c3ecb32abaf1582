/*
 * Immutable pair of a minimum and a maximum; the constructor does not check their order, and a
 * default instance holds default(T) for both.
 */
namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public struct Range<T>
    {
        private readonly T minimum;
        private readonly T maximum;

        public Range(T minimum, T maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        public T Minimum
        {
            get { return minimum; }
        }

        public T Maximum
        {
            get { return maximum; }
        }
    }
}
