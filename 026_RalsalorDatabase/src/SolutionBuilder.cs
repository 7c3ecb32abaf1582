/*
 * Creates a database at the given path and makes it the current one. The schema is created before
 * the session manager switches to that path, so the switch happens only after the new database has
 * its schema.
 */
using Norbeza.Database.Core;
using Ralsalor.Database.Core;

namespace Ralsalor.Database
{
    public class SolutionBuilder : ISolutionBuilder
    {
        public SolutionBuilder(ISchemaBuilder schemaBuilder, ISwitchableDatabaseSessionManager databaseSessionManager)
        {
            _schemaBuilder = schemaBuilder;
            _databaseSessionManager = databaseSessionManager;
        }

        public void CreateSolution(string path)
        {
            _schemaBuilder.CreateSchema(path);
            _databaseSessionManager.SwitchDatabase(path);
        }

        private readonly ISchemaBuilder _schemaBuilder;
        private readonly ISwitchableDatabaseSessionManager _databaseSessionManager;
    }
}
