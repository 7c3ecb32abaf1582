/*
 * SQLite dialect that uses SqliteDatabaseMetadata and passes itself in, so that table names can be
 * qualified.
 */
using System.Data.Common;
using NHibernate.Dialect;
using NHibernate.Dialect.Schema;

namespace Norbeza.Database.Core
{
    public class SqliteDialect : SQLiteDialect
    {
        public override IDataBaseSchema GetDataBaseSchema(DbConnection connection)
        {
            return new SqliteDatabaseMetadata(connection, this);
        }
    }
}
