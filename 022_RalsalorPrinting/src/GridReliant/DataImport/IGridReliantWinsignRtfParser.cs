/*
 * Declares a parser that turns an RTF document string into parsed sequence data.
 */
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.GridReliant.DataImport
{
	public interface IGridReliantWinsignRtfParser
	{
		WinsignSequenceParsedData Parse(string documentRtf);
	}
}
