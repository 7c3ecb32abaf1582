/*
 * Parses one sequence string into a WinsignSequenceParsedData result.
 */
namespace Ralsalor.Core.DataImport
{
    public interface IWinsignSequencesParser
    {
        WinsignSequenceParsedData Parse(string sequence);
    }
}
