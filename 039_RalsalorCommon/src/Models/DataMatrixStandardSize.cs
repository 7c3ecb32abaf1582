/*
 * Immutable X and Y pair; AreaSize multiplies each reduced by one, so 10 by 12 gives 99.
 */
namespace Ralsalor.Common.Models
{
    public class DataMatrixStandardSize
    {
        public DataMatrixStandardSize(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
        public int AreaSize => (X - 1) * (Y - 1);
    }
}
