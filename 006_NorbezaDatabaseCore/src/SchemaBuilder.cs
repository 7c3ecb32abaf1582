/*
 * Creates or updates the database schema with NHibernate's hbm2ddl tools, using a factory and
 * configuration taken from the injected session factory factory. Every operation builds a factory
 * first, because GetConfiguration only returns the configuration captured during that build;
 * asking for it first would give null. The named-database overload holds an exclusive lock file
 * while it works. The other two overloads work on the default connection.
 */
using System.IO;
using NHibernate.Tool.hbm2ddl;

namespace Norbeza.Database.Core
{
    public class SchemaBuilder : ISchemaBuilder
    {
        private readonly ISessionFactoryFactory _sessionFactoryFactory;

        public SchemaBuilder(ISessionFactoryFactory sessionFactoryFactory)
        {
            _sessionFactoryFactory = sessionFactoryFactory;
        }

        public void CreateSchema()
        {
            CreateSchemaInNewDatabase(null, true);
        }

        public void CreateSchema(string databaseName)
        {
            // Opening "<name>.lock" with FileShare.None makes a concurrent CreateSchema call on
            // the same name fail with an IOException, from this process or any other, so two calls
            // cannot run together. The file is left on disk afterwards, and OpenOrCreate reuses it
            // on later calls.
            using (FileStream? stream = new FileStream($"{databaseName}.lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                // Adds the Hidden flag while keeping the file's other attributes.
                File.SetAttributes(stream.Name, File.GetAttributes(stream.Name) | FileAttributes.Hidden);
                CreateSchemaInNewDatabase(databaseName, true);
            }
        }

        private void CreateSchemaInNewDatabase(string databaseName, bool drop)
        {
            // Create must run before GetConfiguration. The build stores the configuration and
            // records this name, and GetConfiguration returns null for any other name.
            NHibernate.ISession? session = _sessionFactoryFactory.Create(databaseName).OpenSession();
            NHibernate.Cfg.Configuration? config = _sessionFactoryFactory.GetConfiguration(databaseName);
            if (drop)
            {
                // With justDrop set to false, SchemaExport drops and recreates the mapped tables
                // on the session's own connection and echoes the script to standard output. Any
                // data already in those tables is lost.
                new SchemaExport(config).Execute(true, true, false, session!.Connection, null);
            }
            else
            {
                // SchemaUpdate compares the database with the mappings, echoes the resulting
                // script and applies it. Unlike the export, it does not drop tables first.
                new SchemaUpdate(config).Execute(true, true);
            }
            session.Dispose();
        }

        public void UpdateSchema()
        {
            CreateSchemaInNewDatabase(null, false);
        }
    }
}
