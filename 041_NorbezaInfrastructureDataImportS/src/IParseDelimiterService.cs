/*
 * Contract for choosing a column delimiter from an array of lines.
 */
namespace Norbeza.Infrastructure.DataImport.Services
{
    public interface IParseDelimiterService
    {
        char ParseFor(string[] lines);
    }
}
