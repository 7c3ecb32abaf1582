/*
 * Declares conversion of a list of Winsign data into parsed data, with a double-side flag.
 */
using Ralsalor.Core.DataImport;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public interface IGridReliantWinsignDataConverter
    {
        IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide);
    }
}
