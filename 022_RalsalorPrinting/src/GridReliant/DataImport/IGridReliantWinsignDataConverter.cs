using Ralsalor.Core.DataImport;
using System.Collections.Generic;

namespace Ralsalor.Printing.MelsaRel.DataImport
{
    public interface IMelsaRelWinsignDataConverter
    {
        /// <summary>
        /// Turns sign-design data into parsed rows; doubleSide selects two-sided output.
        /// </summary>
        IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide);
    }
}
