namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Supported symbologies; the first group are linear codes, Pdf417, QrCode and DataMatrix are
    /// two-dimensional.
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// Code 128, user can switch between code128 code types with codes {A, {B and {C
        /// </summary>
        Code128,
        /// <summary>
        /// Code 128 with code page A
        /// </summary>
        Code128A,
        /// <summary>
        /// Code 128 with code page B
        /// </summary>
        Code128B,
        /// <summary>
        /// Code 128 with code page C
        /// </summary>
        Code128C,
        /// <summary>
        /// Code 39
        /// </summary>
        Code39,
        /// <summary>
        /// Code 39 with extension that allows to encode ascii characters (based on https://en.wikipedia.org/wiki/Code_39#Extensions)
        /// </summary>
        Code39Extended,
        /// <summary>
        /// Ean13
        /// </summary>
        Ean13,
        /// <summary>
        /// Ean8
        /// </summary>
        Ean8,
        /// <summary>
        /// Code 11
        /// </summary>
        Code11,
        /// <summary>
        /// Code msi
        /// </summary>
        CodeMsi,
        /// <summary>
        /// Postnet
        /// </summary>
        Postnet,
        /// <summary>
        /// Code 2/5
        /// </summary>
        Code25Standard,
        /// <summary>
        /// Interleaved Code 2/5
        /// </summary>
        Code25Interleaved,
        /// <summary>
        /// Code93
        /// </summary>
        Code93,
        /// <summary>
        /// Code 93 extension that allows to encode ascii characters
        /// </summary>
        Code93Extended,
        /// <summary>
        /// Upc-a
        /// </summary>
        CodeUpca,
        /// <summary>
        /// Upc-e
        /// </summary>
        CodeUpce,
        /// <summary>
        /// Codebar
        /// </summary>
        Codebar,
        /// <summary>
        /// Pdf-417 code
        /// </summary>
        Pdf417,
        /// <summary>
        /// Qr-code
        /// </summary>
        QrCode,
        /// <summary>
        /// DataMatrix code
        /// </summary>
        DataMatrix
    }
}
