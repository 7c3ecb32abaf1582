/*
 * Holds the state of one Excel import: the file name, reader options, column names, read rows,
 * media mappings, and the column indexes chosen for grouping, marker content and media selection.
 * Reset puts every one of these back to its starting default.
 */
using Ralsalor.Business.Model.DataReaders;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Ribbon.Models
{
    public class ExcelFileImportContext : IExcelFileImportContext
    {
        public string FileName { get; set; }
        public IDataReaderOptions Options { get; set; } = new DataReaderOptions();
        public IList<string> ColumnNames { get; set; } = new List<string>();
        public IList<IDataRow> Rows { get; set; } = new List<IDataRow>();
        public ISet<MediaMapEntry> MediaMaps { get; set; } = new HashSet<MediaMapEntry>();
        /// <summary>
        /// Valid only when at least one row was read; a null Rows list counts as invalid.
        /// </summary>
        public bool IsValid => Rows?.Any() ?? false;
        /// <summary>
        /// -1 means no column has been chosen.
        /// </summary>
        public int ColumnIndexForDocumentGrouping { get; set; } = -1;
        public int ColumnIndexForMarkerContent { get; set; } = -1;
        public IList<int> ColumnIndexesForMediaSelection { get; set; } = new List<int>();

        public void Reset()
        {
            Options = new DataReaderOptions();
            Rows = new List<IDataRow>();
            ColumnNames = new List<string>();
            MediaMaps = new HashSet<MediaMapEntry>();
            ColumnIndexesForMediaSelection = new List<int>();
            ColumnIndexForDocumentGrouping = -1;
            ColumnIndexForMarkerContent = -1;
            FileName = string.Empty;
        }
    }
}
