/*
 * Supplies the SQLite factory with a keyed connection string, a folder path and a file's read-only
 * state.
 */
namespace Norbeza.Database.Core
{
    public interface ISQLiteSessionFactoryAide
    {
        string GetConnectionString(string key);

        string GetSpecialFolderName();

        bool IsFileReadOnly(string fileName);
    }
}
