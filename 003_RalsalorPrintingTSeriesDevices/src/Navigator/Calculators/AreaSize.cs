/*
 * Immutable width and height pair, set once in the constructor and read back through the two
 * properties.
 */
namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public class AreaSize
    {
        private readonly int _width;
        private readonly int _height;

        public AreaSize(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public int Width => _width;

        public int Height => _height;
    }
}
