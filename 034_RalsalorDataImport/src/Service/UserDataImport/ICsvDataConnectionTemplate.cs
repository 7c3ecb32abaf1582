/*
 * Saved CSV source settings: file name, the delimiter as an int, quoting and header-row flags, on
 * top of the shared row range.
 */
namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface ICsvDataConnectionTemplate : IDataConnectionTemplate
    {
        string FileName { get; set; }

        int Delimiter { get; set; }

        bool HasFieldsEnclosedInQuotes { get; set; }

        bool IsColumnNamesInFirstRow { get; set; }
    }
}
