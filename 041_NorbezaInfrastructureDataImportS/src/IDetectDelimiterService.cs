/*
 * Contract for choosing a column delimiter from raw text content.
 */
namespace Norbeza.Infrastructure.DataImport.Services
{
    public interface IDetectDelimiterService
    {
        char DetectFor(string content);
    }
}
