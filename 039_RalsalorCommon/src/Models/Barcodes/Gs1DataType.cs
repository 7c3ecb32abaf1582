/*
 * Internal enum with four members; N is the default value, 0.
 */
namespace Ralsalor.Common.Models.Barcodes
{
    internal enum Gs1DataType
    {
        N,
        X,
        Y,
        Z
    }
}
