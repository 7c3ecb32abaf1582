/*
 * Declares conversion of a list of Winsign data into parsed data.
 */
using System.Collections.Generic;
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public interface IWinsignDataConverter
	{
		IParsedData ConvertToDataRow(IList<IWinsignData> rows);
	}
}
