// Stand-in for Telerik UI for WPF (the QR barcode's QRClassLibrary.Modes), written from the
// project's callers (parts 002 and 022 read an ErrorCorrectionLevel converted by number from
// their own QrCodeErrorCorrectionLevel, whose L..H are 1..4).
namespace QRClassLibrary.Modes
{
    public enum ErrorCorrectionLevel
    {
        L = 1,
        M = 2,
        Q = 3,
        H = 4
    }
}
