/*
 * Converts Winsign data rows into parsed import data, with a flag for double-sided markers.
 */
namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    #region

    using System.Collections.Generic;
    using Ralsalor.Core.DataImport;

    #endregion

    public interface IMkWinsignDataConverter
    {
        IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide);
    }
}
