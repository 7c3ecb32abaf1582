/*
 * Each IBarcodeInfo class pairs one BarcodeType with a sample DefaultValue and a CheckValue
 * predicate that accepts or rejects content for that symbology. Every check rejects null or empty
 * text first. It then tests each character against a range or a small set, and some checks also
 * require an exact length or an even count. Only the Pdf417 and QR checks read the settings
 * argument; all the others ignore it. Each DefaultValue passes its own class's check, so it can
 * seed a new barcode without failing validation.
 */
using System;
using System.Linq;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Navigator.Barcode
{
    public class Code11Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code11;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts only digits and '-'; for example "12-34" passes and "12A" fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e == '-' || (e >= '0' && e <= '9'));
        }
    }

    public class Code128AInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code128A;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts any char up to '_' (U+005F). That covers control characters, digits,
            // punctuation and upper-case letters but rejects lower case, so "abc" fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '_');
        }
    }

    public class Code128BInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code128B;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts the range from space to U+007F inclusive, so lower case passes while control
            // characters and anything above U+007F fail.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e >= ' ' && e <= '\u007f');
        }
    }

    public class Code128CInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code128C;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Null or empty is rejected before ToCharArray, which would throw on null.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            var characters = text.ToCharArray();
            // Requires an even number of digits; for example "1234" passes, "123" fails on length
            // and "12a4" fails on the character test.
            return characters.Length % 2 == 0 && characters.All(e => e >= '0' && e <= '9');
        }
    }

    public class Code128Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code128;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts any char up to U+00FF; Code39Extended, Code93Extended and DataMatrix use the
            // same range test.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '\u00ff');
        }
    }

    public class Code25InterleavedInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code25Interleaved;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Digits only, with no length rule; Code25Standard and CodeMsi apply the same test.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class Code25StandardInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code25Standard;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class Code39ExtendedInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code39Extended;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '\u00ff');
        }
    }

    public class Code39Info : IBarcodeInfo
    {
        /// <summary>
        /// Extra symbols allowed beside the ranges tested in CheckValue.
        /// </summary>
        private readonly char[] _additionalCharset = { ' ', '$', '%', '+' };

        public BarcodeType BarcodeType => BarcodeType.Code39;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // A char passes if it is in the extra set, falls in '-'..'9' (hyphen, period, slash,
            // digits) or is an upper-case letter, so "AB-12" passes and "ab" fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => _additionalCharset.Contains(e) || e >= '-' && e <= '9' || IsInCode39B43CharacterSet(e));
        }

        /// <summary>
        /// Only A to Z; lower case is not folded to upper case.
        /// </summary>
        private static bool IsInCode39B43CharacterSet(char e)
        {
            return e >= 'A' && e <= 'Z';
        }
    }

    public class Code93ExtendedInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Code93Extended;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '\u00ff');
        }
    }

    public class Code93Info : IBarcodeInfo
    {
        private readonly char[] _additionalCharset = { ' ', '$', '%', '+' };

        public BarcodeType BarcodeType => BarcodeType.Code93;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Same character rules as Code39Info: the extra set, '-'..'9', and A to Z.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => _additionalCharset.Contains(e) || e >= '-' && e <= '9' || IsInCode93B43CharacterSet(e));
        }

        private static bool IsInCode93B43CharacterSet(char e)
        {
            return e >= 'A' && e <= 'Z';
        }
    }

    public class CodebarInfo : IBarcodeInfo
    {
        /// <summary>
        /// Symbols allowed beside digits; letters are never accepted.
        /// </summary>
        private readonly char[] _additionalCharset = { ':', '/', '.', '+', '-', '$' };

        public BarcodeType BarcodeType => BarcodeType.Codebar;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => _additionalCharset.Contains(e) || e >= '0' && e <= '9');
        }
    }

    public class CodeMsiInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.CodeMsi;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class CodeUpcaInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.CodeUpca;

        public string DefaultValue => "012345678905";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Exactly 12 digits; for example "012345678905" passes and an 11-digit string fails.
            return !string.IsNullOrEmpty(text) && text.Length == 12 && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class CodeUpceInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.CodeUpce;

        public string DefaultValue => "012345";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Exactly 6 digits.
            return !string.IsNullOrEmpty(text) && text.Length == 6 && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class DataMatrixInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.DataMatrix;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '\u00ff');
        }
    }

    public class Ean13Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Ean13;

        public string DefaultValue => "012345678905";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Exactly 12 digits, the same rule as CodeUpcaInfo.
            return !string.IsNullOrEmpty(text) && text.Length == 12 && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class Ean8Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Ean8;

        public string DefaultValue => "0123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Exactly 7 digits.
            return !string.IsNullOrEmpty(text) && text.Length == 7 && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class Pdf417Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.Pdf417;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Null when settings are absent or are not IPdf417Settings, which leaves only the
            // U+00FF range test.
            var pdf417Settings = settings as IPdf417Settings;
            var isValidText = !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '\u00ff');

            // Text with chars above U+00FF is accepted only when UseUtf8 is set, and empty text is
            // still rejected. For example, "€5" passes with UseUtf8 true and fails otherwise.
            return !string.IsNullOrEmpty(text) && (isValidText || pdf417Settings != null && pdf417Settings.UseUtf8);
        }
    }

    public class PostnetInfo : IBarcodeInfo
    {
        /// <summary>
        /// Accepted lengths; a 5-digit code passes and a 7-digit one fails.
        /// </summary>
        private readonly int[] _correctLength = { 5, 6, 9, 11 };

        public BarcodeType BarcodeType => BarcodeType.Postnet;

        public string DefaultValue => "99999";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            return !string.IsNullOrEmpty(text) && _correctLength.Contains(text.Length) && text.ToCharArray().All(e => e >= '0' && e <= '9');
        }
    }

    public class QrCodeInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType => BarcodeType.QrCode;

        public string DefaultValue => "123456";

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            var qrCodeSettings = settings as IQrCodeSettings;
            var isValidText = !string.IsNullOrEmpty(text) && text.ToCharArray().All(e => e <= '\u00ff');

            // Same rule as Pdf417Info, but keyed on IQrCodeSettings.UseUtf8.
            return !string.IsNullOrEmpty(text) && (isValidText || qrCodeSettings != null && qrCodeSettings.UseUtf8);
        }
    }
}
