/*
 * Outcomes of checking a connection's database file path and contents.
 */
namespace Ralsalor.Business.Model
{
    public enum SqliteConnectionDataValidatorResult
    {
        Success,
        Unsupported,
        FileExtensionChangeRequired
    }
}
