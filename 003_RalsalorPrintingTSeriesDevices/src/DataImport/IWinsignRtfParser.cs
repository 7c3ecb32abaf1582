/*
 * Declares parsing of one string sequence into WinsignParsedData.
 */
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public interface IWinsignRtfParser
	{
		WinsignParsedData Parse(string sequence);
	}
}
