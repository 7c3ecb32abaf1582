/*
 * Declares the single method that Barcodes implements to return its integer array.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public interface IBarcodes
    {
        int[] GetFlags();
    }
}
