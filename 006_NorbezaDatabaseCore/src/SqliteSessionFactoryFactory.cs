/*
 * Supplies the SQLite-specific setup for the base factory: the connection string, the custom
 * dialect and the driver. With no database name, it reads a keyed connection string from the aide
 * and fills in a folder placeholder. With a name, it builds a Data Source string and opens the
 * database read-only when asked to or when the aide reports the file as read-only. It also keeps
 * each session's connection open until that session closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using FluentNHibernate.Driver;
using NHibernate.Cfg;

namespace Norbeza.Database.Core
{
    public class SqliteSessionFactoryFactory : SessionFactoryFactory
    {
        private readonly ISQLiteSessionFactoryAide _sqLiteSessionFactoryAide;

        public SqliteSessionFactoryFactory(string connectionStringKey,
                                           IEnumerable<Type> mappings,
                                           ISQLiteSessionFactoryAide sqLiteSessionFactoryAide)
            : base(connectionStringKey, mappings)
        {
            _sqLiteSessionFactoryAide = sqLiteSessionFactoryAide;
        }

        protected override void ExposeConfiguration(FluentConfiguration cfg)
        {
            // With on_close, NHibernate releases the ADO.NET connection only when the session
            // closes, not after each transaction.
            cfg.ExposeConfiguration(c => c.SetProperty("connection.release_mode", "on_close"));
        }

        protected override IPersistenceConfigurer CreateConfigurationWithConnectionString(string databaseName, bool readOnlyDatabase)
        {
            SQLiteConfiguration standardConfiguration  = SQLiteConfiguration.Standard;
            // A null or empty name selects the configured connection string. Any other name,
            // including one made only of whitespace, is used as the data source.
            SQLiteConfiguration sqliteConfiguration = string.IsNullOrEmpty(databaseName)
                                                          ? standardConfiguration.ConnectionString(builder =>
                                                                                                    {
                                                                                                        string connection = _sqLiteSessionFactoryAide.GetConnectionString(ConnectionStringKey);
                                                                                                        string path = _sqLiteSessionFactoryAide.GetSpecialFolderName();
                                                                                                        // Example: "Data
                                                                                                        // Source=|LocalApplicationData|/app.db" with the
                                                                                                        // folder "/home/data" becomes "Data
                                                                                                        // Source=/home/data/app.db". A connection string
                                                                                                        // without the placeholder is used unchanged.
                                                                                                        string connectionString = connection.Replace(@"|LocalApplicationData|", path);
                                                                                                        builder.Is(connectionString);
                                                                                                    })
                                                          : standardConfiguration.ConnectionString(builder =>
                                                                                                   {
                                                                                                       // Each semicolon in the name is replaced with a
                                                                                                       // backslash followed by a semicolon before the name
                                                                                                       // is placed in the connection string.
                                                                                                       string escapedDatabaseName = databaseName.Replace(";", @"\;");
                                                                                                       // Example: for "shop.db", when the file is not
                                                                                                       // read-only and read-only access was not requested,
                                                                                                       // the result is "Data Source=shop.db;". If either
                                                                                                       // condition holds, it becomes "Data
                                                                                                       // Source=shop.db;Mode=ReadOnly;".
                                                                                                       builder.Is(string.Format(CultureInfo.InvariantCulture,"Data Source={0};{1}", escapedDatabaseName, CheckReadOnly(escapedDatabaseName, readOnlyDatabase)));
                                                                                                   });
            return sqliteConfiguration.Dialect<SqliteDialect>().Driver<MsSQLiteDriver>();
        }

        /// <summary>
        /// Returns either "Mode=ReadOnly;" or an empty string, to be appended after the Data Source
        /// part.
        /// </summary>
        private string CheckReadOnly(string dbName, bool readonlyDatabase)
        {
            bool isReadOnly = false;
            // The file check is skipped for blank names, so in that case only the caller's flag
            // can make the connection read-only.
            if (!string.IsNullOrWhiteSpace(dbName))
            {
                isReadOnly = _sqLiteSessionFactoryAide.IsFileReadOnly(dbName);
            }

            if ((isReadOnly) || (readonlyDatabase))
                return @"Mode=ReadOnly;";
            return string.Empty;
        }
    }
}
