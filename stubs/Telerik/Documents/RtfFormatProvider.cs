// Stand-in for Telerik UI for WPF (Telerik.Windows.Documents.Flow RTF import), written from the
// project's callers (the Winsign RTF parsers of parts 002, 003 and 022): reads RTF into sections,
// paragraphs and runs with the bold/italic/underline/size/font and alignment those parsers read.
using System;
using System.Collections.Generic;
using System.Text;
using Telerik.Windows.Documents.Flow.Model;
using Telerik.Windows.Documents.Flow.Model.Styles;

namespace Telerik.Windows.Documents.Flow.FormatProviders.Rtf
{
    public class RtfFormatProvider
    {
        public RadFlowDocument Import(string input)
        {
            return new RtfReader(input ?? string.Empty).Read();
        }
    }

    /// <summary>
    /// One pass over the RTF text. Groups keep their own character, paragraph and destination
    /// state; \par ends a paragraph, \sect a section. Text after the last \par becomes a last
    /// paragraph only when there is some.
    /// </summary>
    internal sealed class RtfReader
    {
        private enum Destination
        {
            Text,
            FontTable,
            Skip
        }

        private sealed class GroupState
        {
            public Destination Destination;
            public bool Bold;
            public bool Italic;
            public bool Underline;
            public int? FontSizeHalfPoints;
            public int? FontIndex;
            public Alignment Alignment = Alignment.Left;
            public int UnicodeSkip = 1;

            public GroupState Clone() => (GroupState)MemberwiseClone();
        }

        private sealed class FontEntry
        {
            public string Name;
            public int CodePage;
        }

        // Destinations whose text is not document text.
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "colortbl", "stylesheet", "info", "pict", "header", "headerl", "headerr", "headerf",
            "footer", "footerl", "footerr", "footerf", "footnote", "annotation", "fldinst", "object",
            "objdata", "listtable", "listoverridetable", "listtext", "pntext", "pntxta", "pntxtb",
            "rsidtbl", "revtbl", "filetbl", "xmlnstbl", "generator", "themedata", "colorschememapping",
            "latentstyles", "datastore", "bkmkstart", "bkmkend", "xe", "tc", "txe", "template",
            "userprops", "docvar", "nonshppict", "shp", "shpinst", "shppict", "atnid", "atnauthor",
            "author", "operator", "title", "subject", "keywords", "comment", "doccomm", "company",
            "category", "manager", "hlinkbase", "panose", "falt", "mmathPr", "passwordhash"
        };

        private readonly string _rtf;
        private int _pos;

        private readonly Stack<GroupState> _groups = new Stack<GroupState>();
        private GroupState _state = new GroupState();

        private readonly RadFlowDocument _document = new RadFlowDocument();
        private Section _section;
        private Paragraph _paragraph;
        private Run _run;
        private string _runKey;
        private readonly StringBuilder _runText = new StringBuilder();

        private int _codePage = 1252;
        private int? _defaultFont;
        private readonly Dictionary<int, FontEntry> _fonts = new Dictionary<int, FontEntry>();
        private int _fontDefIndex;
        private int _fontDefCharset;
        private readonly StringBuilder _fontDefName = new StringBuilder();

        // Characters still to drop after a \uN (its ANSI replacement, \ucN long).
        private int _skipChars;
        private readonly List<byte> _pendingBytes = new List<byte>();

        public RtfReader(string rtf)
        {
            _rtf = rtf;
            _section = new Section();
            _document.Sections.Add(_section);
        }

        public RadFlowDocument Read()
        {
            while (_pos < _rtf.Length)
            {
                var c = _rtf[_pos];
                switch (c)
                {
                    case '{':
                        FlushBytes();
                        _skipChars = 0;
                        _groups.Push(_state);
                        _state = _state.Clone();
                        _pos++;
                        break;
                    case '}':
                        FlushBytes();
                        _skipChars = 0;
                        if (_groups.Count > 0)
                        {
                            _state = _groups.Pop();
                        }
                        _pos++;
                        break;
                    case '\\':
                        ReadControl();
                        break;
                    case '\r':
                    case '\n':
                        _pos++;
                        break;
                    default:
                        _pos++;
                        if (_skipChars > 0)
                        {
                            _skipChars--;
                            break;
                        }
                        FlushBytes();
                        AddChar(c);
                        break;
                }
            }

            FlushBytes();
            if (_paragraph != null)
            {
                EndParagraph();
            }
            return _document;
        }

        private void ReadControl()
        {
            _pos++;
            if (_pos >= _rtf.Length)
            {
                return;
            }

            var c = _rtf[_pos];
            if (IsLetter(c))
            {
                var start = _pos;
                while (_pos < _rtf.Length && IsLetter(_rtf[_pos]))
                {
                    _pos++;
                }
                var word = _rtf.Substring(start, _pos - start);

                int? parameter = null;
                var numberStart = _pos;
                if (_pos < _rtf.Length && _rtf[_pos] == '-')
                {
                    _pos++;
                }
                while (_pos < _rtf.Length && char.IsDigit(_rtf[_pos]))
                {
                    _pos++;
                }
                if (_pos > numberStart && int.TryParse(_rtf.Substring(numberStart, _pos - numberStart), out var value))
                {
                    parameter = value;
                }
                if (_pos < _rtf.Length && _rtf[_pos] == ' ')
                {
                    _pos++;
                }

                if (word == "bin" && parameter > 0)
                {
                    _pos = Math.Min(_rtf.Length, _pos + parameter.Value);
                    return;
                }
                if (_skipChars > 0)
                {
                    _skipChars--;
                    return;
                }
                FlushBytes();
                HandleWord(word, parameter);
                return;
            }

            if (c == '\'')
            {
                _pos++;
                var hex = _pos + 2 <= _rtf.Length ? _rtf.Substring(_pos, 2) : string.Empty;
                _pos = Math.Min(_rtf.Length, _pos + 2);
                if (_skipChars > 0)
                {
                    _skipChars--;
                    return;
                }
                if (byte.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out var b))
                {
                    _pendingBytes.Add(b);
                }
                return;
            }

            _pos++;
            if (_skipChars > 0)
            {
                _skipChars--;
                return;
            }
            FlushBytes();
            switch (c)
            {
                case '\\':
                case '{':
                case '}':
                    AddChar(c);
                    break;
                case '~':
                    AddChar('\u00A0');
                    break;
                case '_':
                    AddChar('\u2011');
                    break;
                case '*':
                    _state.Destination = Destination.Skip;
                    break;
                case '\r':
                case '\n':
                    HandleWord("par", null);
                    break;
            }
        }

        private void HandleWord(string word, int? parameter)
        {
            if (_state.Destination == Destination.Skip)
            {
                return;
            }
            // Headers, footers, pictures, field instructions, bookmarks, comments, list tables and
            // the style sheet are dropped here together with their text, unlike Telerik's
            // importer, which turns them into headers, footers, images, fields, bookmarks,
            // comments, lists and styles of the document.
            if (SkippedDestinations.Contains(word))
            {
                _state.Destination = Destination.Skip;
                return;
            }

            if (_state.Destination == Destination.FontTable)
            {
                switch (word)
                {
                    case "f":
                        _fontDefIndex = parameter ?? 0;
                        _fontDefCharset = 0;
                        _fontDefName.Clear();
                        break;
                    case "fcharset":
                        _fontDefCharset = parameter ?? 0;
                        break;
                }
                return;
            }

            // Control words not named below are ignored in this stub. Table words such as \trowd,
            // \cell and \row leave table text as plain paragraphs, \line adds no break, and
            // colour, highlight and strikethrough words leave no trace. Telerik's importer builds
            // tables, line breaks and these character properties.
            switch (word)
            {
                case "ansicpg":
                    _codePage = parameter ?? _codePage;
                    break;
                case "mac":
                    _codePage = 10000;
                    break;
                case "pc":
                    _codePage = 437;
                    break;
                case "pca":
                    _codePage = 850;
                    break;
                case "deff":
                    _defaultFont = parameter;
                    break;
                case "fonttbl":
                    _state.Destination = Destination.FontTable;
                    break;
                case "f":
                    _state.FontIndex = parameter;
                    break;
                case "fs":
                    _state.FontSizeHalfPoints = parameter ?? 24;
                    break;
                case "b":
                    _state.Bold = parameter != 0;
                    break;
                case "i":
                    _state.Italic = parameter != 0;
                    break;
                case "ul":
                    _state.Underline = parameter != 0;
                    break;
                case "ulnone":
                    _state.Underline = false;
                    break;
                case "plain":
                    _state.Bold = false;
                    _state.Italic = false;
                    _state.Underline = false;
                    _state.FontSizeHalfPoints = null;
                    _state.FontIndex = null;
                    break;
                case "pard":
                    _state.Alignment = Alignment.Left;
                    break;
                case "ql":
                    _state.Alignment = Alignment.Left;
                    break;
                case "qc":
                    _state.Alignment = Alignment.Center;
                    break;
                case "qr":
                    _state.Alignment = Alignment.Right;
                    break;
                case "qj":
                    _state.Alignment = Alignment.Justified;
                    break;
                case "qd":
                    _state.Alignment = Alignment.Distributed;
                    break;
                case "par":
                    if (_paragraph == null)
                    {
                        _paragraph = new Paragraph();
                    }
                    EndParagraph();
                    break;
                case "sect":
                    if (_paragraph != null)
                    {
                        EndParagraph();
                    }
                    _section = new Section();
                    _document.Sections.Add(_section);
                    break;
                case "uc":
                    _state.UnicodeSkip = parameter ?? 1;
                    break;
                case "u":
                    if (parameter.HasValue)
                    {
                        AddChar((char)(parameter.Value & 0xFFFF));
                        _skipChars = _state.UnicodeSkip;
                    }
                    break;
                case "tab":
                    AddChar('\t');
                    break;
                case "emdash":
                    AddChar('\u2014');
                    break;
                case "endash":
                    AddChar('\u2013');
                    break;
                case "emspace":
                    AddChar('\u2003');
                    break;
                case "enspace":
                    AddChar('\u2002');
                    break;
                case "qmspace":
                    AddChar('\u2005');
                    break;
                case "bullet":
                    AddChar('\u2022');
                    break;
                case "lquote":
                    AddChar('\u2018');
                    break;
                case "rquote":
                    AddChar('\u2019');
                    break;
                case "ldblquote":
                    AddChar('\u201C');
                    break;
                case "rdblquote":
                    AddChar('\u201D');
                    break;
            }
        }

        private void AddChar(char c)
        {
            switch (_state.Destination)
            {
                case Destination.Skip:
                    return;
                case Destination.FontTable:
                    if (c == ';')
                    {
                        _fonts[_fontDefIndex] = new FontEntry
                        {
                            Name = _fontDefName.ToString().Trim(),
                            CodePage = CodePageOfCharset(_fontDefCharset)
                        };
                        _fontDefName.Clear();
                    }
                    else
                    {
                        _fontDefName.Append(c);
                    }
                    return;
            }

            if (_paragraph == null)
            {
                _paragraph = new Paragraph();
            }

            var font = CurrentFont();
            var key = string.Join("|", _state.Bold, _state.Italic, _state.Underline, _state.FontSizeHalfPoints, font?.Name);
            if (_run == null || key != _runKey)
            {
                CommitRun();
                _run = new Run();
                _run.SetCharacterFormat(_state.Bold, _state.Italic, font?.Name);
                _run.Underline.Pattern = _state.Underline ? UnderlinePattern.Single : UnderlinePattern.None;
                if (_state.FontSizeHalfPoints.HasValue)
                {
                    // Half-points to DIPs: 1 pt = 96/72 DIP.
                    _run.FontSize = _state.FontSizeHalfPoints.Value / 2d * 96d / 72d;
                }
                _runKey = key;
                _paragraph.Inlines.Add(_run);
            }
            _runText.Append(c);
        }

        private void CommitRun()
        {
            if (_run != null)
            {
                _run.Text = _runText.ToString();
            }
            _runText.Clear();
            _run = null;
            _runKey = null;
        }

        private void EndParagraph()
        {
            CommitRun();
            _paragraph.TextAlignment = _state.Alignment;
            _section.Blocks.Add(_paragraph);
            _paragraph = null;
        }

        private FontEntry CurrentFont()
        {
            var index = _state.FontIndex ?? _defaultFont;
            return index.HasValue && _fonts.TryGetValue(index.Value, out var font) ? font : null;
        }

        /// <summary>
        /// Decodes the collected \'hh bytes together, so double-byte code pages keep their pairs.
        /// </summary>
        private void FlushBytes()
        {
            if (_pendingBytes.Count == 0)
            {
                return;
            }

            var bytes = _pendingBytes.ToArray();
            _pendingBytes.Clear();

            var codePage = _state.Destination == Destination.FontTable
                ? CodePageOfCharset(_fontDefCharset)
                : CurrentFont()?.CodePage ?? 0;
            if (codePage == 0)
            {
                codePage = _codePage;
            }

            string text;
            try
            {
                text = Encoding.GetEncoding(codePage).GetString(bytes);
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException)
            {
                // A code page this runtime lacks: the bytes are read as Latin-1.
                var chars = new char[bytes.Length];
                for (var i = 0; i < bytes.Length; i++)
                {
                    chars[i] = (char)bytes[i];
                }
                text = new string(chars);
            }

            foreach (var c in text)
            {
                AddChar(c);
            }
        }

        /// <summary>
        /// 0 means the document's own code page.
        /// </summary>
        private static int CodePageOfCharset(int charset)
        {
            switch (charset)
            {
                case 77: return 10000;
                case 128: return 932;
                case 129: return 949;
                case 130: return 1361;
                case 134: return 936;
                case 136: return 950;
                case 161: return 1253;
                case 162: return 1254;
                case 163: return 1258;
                case 177: return 1255;
                case 178: return 1256;
                case 186: return 1257;
                case 204: return 1251;
                case 222: return 874;
                case 238: return 1250;
                case 255: return 850;
                default: return 0;
            }
        }

        private static bool IsLetter(char c) => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
    }
}
