using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Picks a standard Data Matrix size that is optimal for the given maximum width and height.
    /// </summary>
    public interface IDataMatrixStandardSizeCalculator
    {
        /// <summary>
        /// Return optimal size for data matrix barcode for width and heigth
        /// </summary>
        /// <param name="maxWidth">Maximum width</param>
        /// <param name="maxHeight">Maximum height</param>
        /// <returns></returns>
        DataMatrixStandardSize CalculateFor(int maxWidth, int maxHeight);
    }
}
