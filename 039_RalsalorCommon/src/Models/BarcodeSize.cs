/*
 * Immutable width, height and module size of a barcode, all set once through the constructor.
 */
namespace Ralsalor.Common.Models
{
    public class BarcodeSize : IBarcodeSize
    {
        public BarcodeSize(int width, int height, int moduleSize)
        {
            Width = width;
            Height = height;
            ModuleSize = moduleSize;
        }

        public int Width { get; }
        public int Height { get; }
        public int ModuleSize { get; }
    }
}
