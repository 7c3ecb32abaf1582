/*
 * QR error correction levels L, M, Q and H, numbered 1 to 4.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum QrCodeErrorCorrectionLevel
    {
        L = 1,
        M = 2,
        Q = 3,
        H = 4
    }
}
