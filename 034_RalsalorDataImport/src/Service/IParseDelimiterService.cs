/*
 * Contract for choosing a delimiter character from sample text lines.
 */
namespace Ralsalor.DataImport.Service
{
    public interface IParseDelimiterService
    {
        char ParseFor(string[] lines);
    }
}
