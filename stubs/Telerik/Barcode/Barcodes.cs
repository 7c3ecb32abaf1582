// Stand-in for Telerik UI for WPF (RadBarcode), written from the project's callers (parts 002 and
// 022): one-dimensional barcode controls that draw their bars (and text) over their whole size.
// ZXing.Net encodes the symbologies it has; Code 11, Postnet and Standard 2 of 5, which it lacks,
// are encoded here from their published tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.Barcode;
using ZXing;
using ZXing.OneD;

namespace Telerik.Windows.Controls.Barcode
{
    /// <summary>
    /// The bars of a code: one flag per module (true = bar), and for height-modulated codes which
    /// bars are short.
    /// </summary>
    internal sealed class BarcodePattern
    {
        public BarcodePattern(bool[] modules, string text, bool[] shortBars = null)
        {
            Modules = modules;
            Text = text;
            ShortBars = shortBars;
        }

        public bool[] Modules { get; }

        public bool[] ShortBars { get; }

        public string Text { get; }
    }

    /// <summary>
    /// A barcode control: Text is encoded by the concrete symbology; ShowChecksum adds the
    /// optional check character where the symbology has one; ShowText writes the text under the
    /// bars. Text the symbology cannot encode draws no bars.
    /// </summary>
    public abstract class BarcodeBase : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(BarcodeBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ShowChecksumProperty = DependencyProperty.Register(
            nameof(ShowChecksum), typeof(bool), typeof(BarcodeBase),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register(
            nameof(ShowText), typeof(bool), typeof(BarcodeBase),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        static BarcodeBase()
        {
            BackgroundProperty.OverrideMetadata(typeof(BarcodeBase),
                new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
            ForegroundProperty.OverrideMetadata(typeof(BarcodeBase),
                new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool ShowChecksum
        {
            get => (bool)GetValue(ShowChecksumProperty);
            set => SetValue(ShowChecksumProperty, value);
        }

        public bool ShowText
        {
            get => (bool)GetValue(ShowTextProperty);
            set => SetValue(ShowTextProperty, value);
        }

        internal abstract BarcodePattern Encode(string text, bool withChecksum);

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var size = new Size(ActualWidth, ActualHeight);
            if (Background != null)
            {
                drawingContext.DrawRectangle(Background, null, new Rect(size));
            }

            BarcodePattern pattern;
            try
            {
                pattern = Encode(Text ?? string.Empty, ShowChecksum);
            }
            catch (ArgumentException)
            {
                return;
            }
            if (pattern == null || pattern.Modules.Length == 0)
            {
                return;
            }

            FormattedText text = null;
            if (ShowText && !string.IsNullOrEmpty(pattern.Text))
            {
                text = new FormattedText(pattern.Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground,
                    VisualTreeHelper.GetDpi(this).PixelsPerDip);
            }
            var barsHeight = Math.Max(0, size.Height - (text?.Height ?? 0));
            var moduleWidth = size.Width / pattern.Modules.Length;

            for (var i = 0; i < pattern.Modules.Length; i++)
            {
                if (!pattern.Modules[i])
                {
                    continue;
                }
                var start = i;
                while (i + 1 < pattern.Modules.Length && pattern.Modules[i + 1]
                       && (pattern.ShortBars == null || pattern.ShortBars[i + 1] == pattern.ShortBars[start]))
                {
                    i++;
                }
                var isShort = pattern.ShortBars != null && pattern.ShortBars[start];
                var top = isShort ? barsHeight / 2 : 0;
                drawingContext.DrawRectangle(Foreground, null,
                    new Rect(start * moduleWidth, top, (i - start + 1) * moduleWidth, barsHeight - top));
            }

            if (text != null)
            {
                drawingContext.DrawText(text, new Point(Math.Max(0, (size.Width - text.Width) / 2), barsHeight));
            }
        }

        /// <summary>
        /// Standard mod 10 check digit with weights 3 and 1 from the right (EAN, 2 of 5).
        /// </summary>
        internal static char Mod10Weighted31(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
            {
                var digit = digits[digits.Length - 1 - i] - '0';
                sum += i % 2 == 0 ? digit * 3 : digit;
            }
            return (char)('0' + (10 - sum % 10) % 10);
        }

        internal static void RequireDigits(string text)
        {
            if (text.Length == 0 || text.Any(c => c < '0' || c > '9'))
            {
                throw new ArgumentException("Only digits can be encoded.", nameof(text));
            }
        }

        /// <summary>
        /// The modules of a symbology that ZXing.Net encodes.
        /// </summary>
        internal static BarcodePattern Write(OneDimensionalCodeWriter writer, string contents, string text,
            IDictionary<EncodeHintType, object> hints = null)
        {
            var modules = hints == null ? writer.encode(contents) : writer.encode(contents, hints);
            return new BarcodePattern(modules, text);
        }

        /// <summary>
        /// Modules of bars and spaces given as element widths, starting with a bar.
        /// </summary>
        internal static void AppendElements(List<bool> modules, IEnumerable<int> widths)
        {
            var bar = true;
            foreach (var width in widths)
            {
                for (var i = 0; i < width; i++)
                {
                    modules.Add(bar);
                }
                bar = !bar;
            }
        }
    }

}

namespace Telerik.Windows.Controls
{
    public class RadBarcode128 : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new Code128Writer(), text, text, Hints());

        internal virtual IDictionary<EncodeHintType, object> Hints() => null;
    }

    public class RadBarcode128A : RadBarcode128
    {
        internal override IDictionary<EncodeHintType, object> Hints() => new Dictionary<EncodeHintType, object> { { EncodeHintType.FORCE_CODE_SET, "A" } };
    }

    public class RadBarcode128B : RadBarcode128
    {
        internal override IDictionary<EncodeHintType, object> Hints() => new Dictionary<EncodeHintType, object> { { EncodeHintType.FORCE_CODE_SET, "B" } };
    }

    public class RadBarcode128C : RadBarcode128
    {
        internal override IDictionary<EncodeHintType, object> Hints() => new Dictionary<EncodeHintType, object> { { EncodeHintType.FORCE_CODE_SET, "C" } };
    }

    /// <summary>
    /// Code 39 of its 43 characters, with the optional mod 43 check character.
    /// </summary>
    public class RadBarcode39 : BarcodeBase
    {
        internal const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            if (text.Any(c => Alphabet.IndexOf(c) < 0))
            {
                throw new ArgumentException("Code 39 cannot encode this text.", nameof(text));
            }
            return EncodeBasic(text, text, withChecksum);
        }

        internal static BarcodePattern EncodeBasic(string basic, string text, bool withChecksum)
        {
            if (withChecksum)
            {
                var check = Alphabet[basic.Sum(c => Alphabet.IndexOf(c)) % 43];
                basic += check;
                text += check;
            }
            return Write(new Code39Writer(), basic, text);
        }
    }

    /// <summary>
    /// Code 39 of all ASCII: other characters are written as pairs of basic ones.
    /// </summary>
    public class RadBarcode39Extended : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            var basic = new StringBuilder();
            foreach (var c in text)
            {
                basic.Append(Expand(c));
            }
            return RadBarcode39.EncodeBasic(basic.ToString(), text, withChecksum);
        }

        private static string Expand(char c)
        {
            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || c == ' ' || c == '-' || c == '.')
            {
                return c.ToString();
            }
            if (c == 0)
            {
                return "%U";
            }
            if (c >= 1 && c <= 26)
            {
                return "$" + (char)('A' + c - 1);
            }
            if (c >= 27 && c <= 31)
            {
                return "%" + (char)('A' + c - 27);
            }
            if (c >= 'a' && c <= 'z')
            {
                return "+" + (char)('A' + c - 'a');
            }
            switch (c)
            {
                case '!': return "/A";
                case '"': return "/B";
                case '#': return "/C";
                case '$': return "/D";
                case '%': return "/E";
                case '&': return "/F";
                case '\'': return "/G";
                case '(': return "/H";
                case ')': return "/I";
                case '*': return "/J";
                case '+': return "/K";
                case ',': return "/L";
                case '/': return "/O";
                case ':': return "/Z";
                case ';': return "%F";
                case '<': return "%G";
                case '=': return "%H";
                case '>': return "%I";
                case '?': return "%J";
                case '@': return "%V";
                case '[': return "%K";
                case '\\': return "%L";
                case ']': return "%M";
                case '^': return "%N";
                case '_': return "%O";
                case '`': return "%W";
                case '{': return "%P";
                case '|': return "%Q";
                case '}': return "%R";
                case '~': return "%S";
                case (char)127: return "%T";
                default: throw new ArgumentException("Code 39 Extended encodes ASCII only.", nameof(c));
            }
        }
    }

    public class RadBarcode93 : BarcodeBase
    {
        private const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            if (text.Any(c => Alphabet.IndexOf(c) < 0))
            {
                throw new ArgumentException("Code 93 cannot encode this text.", nameof(text));
            }
            return Write(new Code93Writer(), text, text);
        }
    }

    public class RadBarcode93Extended : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new Code93Writer(), text, text);
    }

    public class RadBarcodeEAN13 : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new EAN13Writer(), text, text);
    }

    public class RadBarcodeEAN8 : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new EAN8Writer(), text, text);
    }

    /// <summary>
    /// UPC-A: the bars of the EAN-13 code with a leading zero.
    /// </summary>
    public class RadBarcodeUPCA : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new EAN13Writer(), "0" + text, text);
    }

    public class RadBarcodeUPCE : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new UPCEWriter(), text, text);
    }

    public class RadBarcodeCodebar : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum) => Write(new CodaBarWriter(), text, text);
    }

    /// <summary>
    /// MSI with the optional Luhn (mod 10) check digit.
    /// </summary>
    public class RadBarcodeMSI : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            RequireDigits(text);
            if (withChecksum)
            {
                var sum = 0;
                for (var i = 0; i < text.Length; i++)
                {
                    var digit = text[text.Length - 1 - i] - '0';
                    if (i % 2 == 0)
                    {
                        digit *= 2;
                        if (digit > 9)
                        {
                            digit -= 9;
                        }
                    }
                    sum += digit;
                }
                text += (char)('0' + (10 - sum % 10) % 10);
            }
            return Write(new MSIWriter(), text, text);
        }
    }

    /// <summary>
    /// Interleaved 2 of 5 with the optional mod 10 check digit; an odd count of digits gets a
    /// leading zero.
    /// </summary>
    public class RadBarcode25Interleaved : BarcodeBase
    {
        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            RequireDigits(text);
            if (withChecksum)
            {
                text += Mod10Weighted31(text);
            }
            if (text.Length % 2 == 1)
            {
                text = "0" + text;
            }
            return Write(new ITFWriter(), text, text);
        }
    }

    /// <summary>
    /// Standard (industrial) 2 of 5: five bars per digit, two of them wide, narrow spaces.
    /// </summary>
    public class RadBarcode25Standard : BarcodeBase
    {
        private static readonly string[] Digits =
        {
            "NNWWN", "WNNNW", "NWNNW", "WWNNN", "NNWNW", "WNWNN", "NWWNN", "NNNWW", "WNNWN", "NWNWN"
        };

        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            RequireDigits(text);
            if (withChecksum)
            {
                text += Mod10Weighted31(text);
            }
            var bars = "WWN" + string.Concat(text.Select(c => Digits[c - '0'])) + "WNW";
            var widths = new List<int>();
            foreach (var bar in bars)
            {
                widths.Add(bar == 'W' ? 3 : 1);
                widths.Add(1);
            }
            widths.RemoveAt(widths.Count - 1);
            var modules = new List<bool>();
            AppendElements(modules, widths);
            return new BarcodePattern(modules.ToArray(), text);
        }
    }

    /// <summary>
    /// Code 11 of digits and '-', with the optional C check character (and K from ten characters
    /// on).
    /// </summary>
    public class RadBarcode11 : BarcodeBase
    {
        private const string Alphabet = "0123456789-";

        // Bar, space, bar, space, bar; '1' is wide.
        private static readonly string[] Patterns =
        {
            "00001", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "10000", "00100"
        };

        private const string StartStop = "00110";

        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            if (text.Length == 0 || text.Any(c => Alphabet.IndexOf(c) < 0))
            {
                throw new ArgumentException("Code 11 encodes digits and '-' only.", nameof(text));
            }
            if (withChecksum)
            {
                var withC = text + CheckCharacter(text, 10);
                text = text.Length >= 10 ? withC + CheckCharacter(withC, 9) : withC;
            }

            var modules = new List<bool>();
            var characters = new[] { StartStop }.Concat(text.Select(c => Patterns[Alphabet.IndexOf(c)])).Concat(new[] { StartStop }).ToList();
            for (var i = 0; i < characters.Count; i++)
            {
                AppendElements(modules, characters[i].Select(w => w == '1' ? 2 : 1));
                if (i < characters.Count - 1)
                {
                    modules.Add(false);
                }
            }
            return new BarcodePattern(modules.ToArray(), text);
        }

        private static char CheckCharacter(string text, int maxWeight)
        {
            var sum = 0;
            for (var i = 0; i < text.Length; i++)
            {
                sum += (i % maxWeight + 1) * Alphabet.IndexOf(text[text.Length - 1 - i]);
            }
            return Alphabet[sum % 11];
        }
    }

    /// <summary>
    /// Postnet: five full or half bars per digit between two full frame bars, with its check
    /// digit; characters other than digits are left out.
    /// </summary>
    public class RadBarcodePostnet : BarcodeBase
    {
        private static readonly string[] Digits =
        {
            "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100"
        };

        internal override BarcodePattern Encode(string text, bool withChecksum)
        {
            var digits = new string(text.Where(c => c >= '0' && c <= '9').ToArray());
            RequireDigits(digits);
            var check = (char)('0' + (10 - digits.Sum(c => c - '0') % 10) % 10);
            var bars = "1" + string.Concat((digits + check).Select(c => Digits[c - '0'])) + "1";

            var modules = new List<bool>();
            var shortBars = new List<bool>();
            foreach (var bar in bars)
            {
                modules.Add(true);
                shortBars.Add(bar == '0');
                modules.Add(false);
                shortBars.Add(false);
            }
            modules.RemoveAt(modules.Count - 1);
            shortBars.RemoveAt(shortBars.Count - 1);
            return new BarcodePattern(modules.ToArray(), withChecksum ? digits + check : digits, shortBars.ToArray());
        }
    }
}
