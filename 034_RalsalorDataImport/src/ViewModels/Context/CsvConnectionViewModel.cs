/*
 * Holds the CSV source settings and the offered separators. Tab comes first and is preselected,
 * and quoted fields and a header row are on by default. Setting FileName reads the whole file to
 * detect its separator, and setting Content detects it in the text itself. Either one changes
 * Delimiter only to an entry of the offered list. Each change raises PropertyChanged, on which the
 * data source step reads the source again.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Norbeza.Infrastructure.DataImport.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport.Properties;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// CSV source read from a file or from pasted text. A new file or text selects the delimiter
    /// detected in it; the user may pick another one afterwards.
    /// </summary>
    public class CsvConnectionViewModel : ConnectionViewModelBase, ICsvConnectionViewModel
    {
        private readonly IDetectDelimiterService _detectDelimiterService;
        private readonly IFileWrapper _fileWrapper;
        private readonly ObservableCollection<DelimiterViewModel> _delimitersCollection;
        private string _fileName;
        private string _content;
        private bool _fromFile;
        private bool _isFileRead;
        private DelimiterViewModel _delimiter;
        private bool _hasFieldsEnclosedInQuotes;
        private bool _isColumnNamesInFirstRow;

        public CsvConnectionViewModel(IDetectDelimiterService detectDelimiterService, IFileWrapper fileWrapper)
        {
            _detectDelimiterService = detectDelimiterService;
            _fileWrapper = fileWrapper;
            _delimitersCollection = new ObservableCollection<DelimiterViewModel>
            {
                new DelimiterViewModel(Resources.TabDelimiterLabel, "\t"),
                new DelimiterViewModel(Resources.SemicolonDelimiterLabel, ";"),
                new DelimiterViewModel(Resources.CommaDelimiterLabel, ","),
                new DelimiterViewModel(Resources.SpaceDelimiterLabel, " ")
            };
            _delimiter = _delimitersCollection[0];
            _hasFieldsEnclosedInQuotes = true;
            _isColumnNamesInFirstRow = true;
        }

        public override string DataTemplateName => "CsvConnectionTemplate";

        /// <summary>
        /// Pasted text is always valid; a file only once it could be read.
        /// </summary>
        public override bool IsValid => !FromFile || _isFileRead;

        public ObservableCollection<DelimiterViewModel> DelimitersCollection => _delimitersCollection;

        public string FileName
        {
            get => _fileName;
            set
            {
                // Setting the same name again skips both the file read and the notification.
                if (value == _fileName)
                {
                    return;
                }

                // The field is assigned before detection, so the Delimiter change raised during
                // detection already reports the new file name to listeners.
                _fileName = value;
                DetectDelimiterForFile();
                RaisePropertyChanged();
            }
        }

        public string Content
        {
            get => _content;
            set
            {
                if (value == _content)
                {
                    return;
                }

                _content = value;
                // Null text is detected as empty text, while the null itself is kept as Content.
                SelectDelimiterFor(value ?? string.Empty);
                RaisePropertyChanged();
            }
        }

        public Visibility ContentEditorVisibility => FromFile ? Visibility.Collapsed : Visibility.Visible;

        public bool FromFile
        {
            get => _fromFile;
            set
            {
                // ContentEditorVisibility is derived from FromFile, so it is raised only when
                // FromFile really changed.
                if (SetProperty(ref _fromFile, value))
                {
                    RaisePropertyChanged(nameof(ContentEditorVisibility));
                }
            }
        }

        public DelimiterViewModel Delimiter
        {
            get => _delimiter;
            set => SetProperty(ref _delimiter, value);
        }

        public bool HasFieldsEnclosedInQuotes
        {
            get => _hasFieldsEnclosedInQuotes;
            set => SetProperty(ref _hasFieldsEnclosedInQuotes, value);
        }

        public bool IsColumnNamesInFirstRow
        {
            get => _isColumnNamesInFirstRow;
            set => SetProperty(ref _isColumnNamesInFirstRow, value);
        }

        private void DetectDelimiterForFile()
        {
            // Cleared first, so a file that cannot be read leaves the source invalid. It is
            // settled before the setter raises FileName, so the reload that follows sees the final
            // validity.
            _isFileRead = false;
            try
            {
                // The reader detects the encoding from a byte order mark and disposes the stream
                // along with itself.
                using (var reader = new StreamReader(_fileWrapper.OpenStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read), true))
                {
                    SelectDelimiterFor(reader.ReadToEnd());
                }

                // Reached only if reading did not throw. An IOException, including a missing file,
                // leaves the flag false and the previous delimiter in place.
                _isFileRead = true;
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// A detected separator that is not offered keeps the current choice.
        /// </summary>
        private void SelectDelimiterFor(string content)
        {
            // The offered entries hold text, so the detected value is turned into a string first.
            // For example, a detected value whose text is ";" equals the semicolon entry's Value
            // and selects that entry.
            var detected = _detectDelimiterService.DetectFor(content).ToString();
            Delimiter = DelimitersCollection.FirstOrDefault(e => e.Value == detected) ?? Delimiter;
        }
    }
}
