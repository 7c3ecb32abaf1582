/*
 * CSV connection: a file name or typed content, a FromFile flag, a delimiter chosen from a list,
 * and quoting.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace Ralsalor.DataImport.ViewModels.Context
{
    public interface ICsvConnectionViewModel
        :IDataTableConnectionViewModel
    {
        ObservableCollection<DelimiterViewModel> DelimitersCollection { get; }

        string FileName { get; set; }

        string Content { get; set; }

        Visibility ContentEditorVisibility { get; }

        bool FromFile { get; set; }

        /// <summary>
        /// Held as a DelimiterViewModel here, whereas the saved CSV template keeps the delimiter as
        /// an int.
        /// </summary>
        DelimiterViewModel Delimiter { get; set; }

        bool HasFieldsEnclosedInQuotes { get; set; }
    }
}
