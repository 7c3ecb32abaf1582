/*
 * Contract for creating a schema, either in a named database or the default one, or for updating
 * the existing schema.
 */
namespace Norbeza.Database.Core
{
    public interface ISchemaBuilder
    {
        void CreateSchema(string databaseName);

        void CreateSchema();

        void UpdateSchema();
    }
}
