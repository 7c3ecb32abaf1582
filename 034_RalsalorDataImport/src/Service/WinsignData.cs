/*
 * Plain property bag implementing IWinsignData; WinsignDataSourceConnector fills it through
 * NHibernate's AliasToBean transformer, so each property name must match a column alias returned
 * by the import query.
 */
using Ralsalor.Core.DataImport;

namespace Ralsalor.DataImport.Service
{
    public class WinsignData : IWinsignData
    {
        public string MarkingText { get; set; }

        public int Quantity { get; set; }

        public bool AutomaticLength { get; set; }

        public int MarkingLength { get; set; }

        public int Frame { get; set; }

        public int TextDirection { get; set; }

        public int LeftMargin { get; set; }

        public bool AllCenter { get; set; }

        public int MarkingWidth { get; set; }

        public int CharSpace { get; set; }

        public bool PPExpansion { get; set; }
    }
}
