/*
 * Contract for choosing a delimiter character for a file path.
 */
namespace Ralsalor.DataImport.Service
{
    public interface IDetectDelimiterService
    {
        char DetectFor(string file);
    }
}
