/*
 * Parses an RTF document string into Winsign sequence data.
 */
#region

using Ralsalor.Core.DataImport;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public interface IMkWinsignRtfParser
    {
        WinsignSequenceParsedData Parse(string documentRtf);
    }
}
