/*
 * Holds the state of an Excel import: file name, reader options, column names, rows, chosen column
 * indexes and media mappings. MediaMaps is an ISet, so equal entries are stored once. IsValid and
 * Reset are also declared.
 */
using System.Collections.Generic;
using Ralsalor.Business.Model.DataReaders;

namespace Ralsalor.Ribbon.Models
{
    public interface IExcelFileImportContext
    {
        string FileName { get; set; }
        IDataReaderOptions Options { get; set; }
        IList<string> ColumnNames { get; set; }
        IList<IDataRow> Rows { get; set; }
        int ColumnIndexForDocumentGrouping { get; set; }
        int ColumnIndexForMarkerContent { get; set; }
        IList<int> ColumnIndexesForMediaSelection { get; set; }
        ISet<MediaMapEntry> MediaMaps { get; set; }

        bool IsValid { get; }

        void Reset();
    }
}
