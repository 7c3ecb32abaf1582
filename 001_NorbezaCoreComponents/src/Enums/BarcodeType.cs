/*
 * Barcode symbologies that barcode settings can hold, stored as numbers 0 to 34, plus two alias
 * names. The Description attributes from System.ComponentModel give readable names; members
 * without one have only their identifier.
 */
using System.ComponentModel;

namespace Norbeza.Core.Components.Enums
{
    public enum BarcodeType
    {
        [Description("Code-128")]
        Code128 = 0,
        [Description("Code-128A")]
        Code128A = 1,
        [Description("Code-128B")]
        Code128B = 2,
        [Description("Code-128C")]
        Code128C = 3,

        [Description("Code-39")]
        Code39 = 4,
        [Description("Code-39 Extended")]
        Code39Extended = 5,

        [Description("EAN-13")]
        Ean13 = 6,
        [Description("EAN-8")]
        Ean8 = 7,

        [Description("Code-11")]
        Code11 = 8,

        [Description("MSI")]
        CodeMsi= 9,
        [Description("Postnet")]
        Postnet = 10,

        [Description("Code 2 of 5")]
        Code25Standard= 11,
        [Description("Code 2 of 5 Interleaved")]
        Code25Interleaved = 12,

        [Description("Code 93")]
        Code93 = 13,
        [Description("Code 93 Extended")]
        Code93Extended = 14,

        [Description("Code UPCA")]
        CodeUpca = 15,
        [Description("Code UPCE")]
        CodeUpce = 16,
        [Description("Codebar")]
        Codebar = 17,
        [Description("PDF417")]
        Pdf417 = 18,
        [Description("QR Code")]
        QrCode = 19,
        [Description("Data Matrix")]
        DataMatrix = 20,
        [Description("GS1-128")]
        Gs1Code128 = 21,
        [Description("GS1 QR Code")]
        Gs1QrCode = 22,
        [Description("GS1 Data Matrix")]
        Gs1DataMatrix = 23,
        // Deprecated types that Ralsalor.Core's DeprecatedBarcodeTypes lists.
        DataMatrixModern = 24,
        /// <summary>
        /// Values 24 to 26 carry no Description, unlike the members around them.
        /// </summary>
        TwoDimEAN = 25,
        TwoDimUPC = 26,
        // The names Ralsalor.Business (BarcodeSettingsRepairer) reads.
        UpcA = CodeUpca,
        /// <summary>
        /// UpcA and UpcE share 15 and 16 with CodeUpca and CodeUpce. A stored number therefore
        /// reads back the same, but turning it into a name may give either spelling.
        /// </summary>
        UpcE = CodeUpce,
        // Types the barcode editors of Ralsalor.Printing.GridReliant offer.
        [Description("ISBN-10")]
        ISBN10 = 27,
        /// <summary>
        /// Numbering continues from 27 at ISBN10, so the values run from 0 to 34 without gaps.
        /// </summary>
        [Description("ISBN-13")]
        ISBN13 = 28,
        [Description("Plessey")]
        Plessey = 29,
        [Description("PZN7")]
        PZN7 = 30,
        [Description("PZN8")]
        PZN8 = 31,
        [Description("HIBC")]
        HIBC = 32,
        [Description("Micro QR Code")]
        MicroQrCode = 33,
        [Description("Square")]
        Square = 34
    }
}
