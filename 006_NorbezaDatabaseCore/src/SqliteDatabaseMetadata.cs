/*
 * Schema metadata for SQLite whose table lookup sends no query to the connection. GetTables
 * returns an empty DataTable named with the table name qualified by the dialect. Data type names
 * are also left out of the reserved words this metadata reports.
 */
using System;
using System.Data;
using System.Data.Common;
using NHibernate.Dialect;
using NHibernate.Dialect.Schema;

namespace Norbeza.Database.Core
{
    public class SqliteDatabaseMetadata : SQLiteDataBaseMetaData
    {
        private readonly Dialect _dialect;

        /// <summary>
        /// This constructor leaves the dialect null, so GetTables on an instance built this way
        /// always throws.
        /// </summary>
        [Obsolete("Use overload with dialect argument.")]
        public SqliteDatabaseMetadata(DbConnection connection)
            : base(connection) { }

        public SqliteDatabaseMetadata(DbConnection connection,
                                      Dialect dialect)
            : base(connection, dialect)
        {
            _dialect = dialect;
        }

        public override DataTable GetTables(string catalog, string schemaPattern, string tableNamePattern, string[] types)
        {
            if (_dialect == null)
            {
                throw new InvalidOperationException($"{this}: cannot qualify table name without the dialect");
            }
            // The returned table has no columns and no rows; only its TableName holds the
            // qualified name.
            return new DataTable(_dialect.Qualify(catalog, schemaPattern, tableNamePattern));
        }

        public override bool IncludeDataTypesInReservedWords => false;
    }
}
