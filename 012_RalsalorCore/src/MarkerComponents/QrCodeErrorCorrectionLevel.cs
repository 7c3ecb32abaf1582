/*
 * QR error correction levels numbered from 1, so L=1, M=2, Q=3, H=4, and 0 matches no level.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public enum QrCodeErrorCorrectionLevel
    {
        L = 1,
        M,
        Q,
        H
    }
}
