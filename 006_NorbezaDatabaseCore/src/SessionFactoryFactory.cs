/*
 * Builds NHibernate session factories from a database setup supplied by a subclass, plus a fixed
 * list of Fluent mapping types. Each build records the database name it was asked for. During the
 * build, the NHibernate Configuration is captured in a static field, so GetConfiguration can
 * return the configuration that belongs to the latest build. Subclasses provide the persistence
 * configurer and can add configuration tweaks through the ExposeConfiguration hook.
 */
using System;
using System.Collections.Generic;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Cfg;

namespace Norbeza.Database.Core
{
    public abstract class SessionFactoryFactory : ISessionFactoryFactory
    {
        protected string ConnectionStringKey { get; }

        private readonly IEnumerable<Type> _mappings;
        /// <summary>
        /// Static, so every instance and every subclass shares this field, and each build by any of
        /// them overwrites it.
        /// </summary>
        private static Configuration _savedConfig;
        /// <summary>
        /// Holds the name passed to the latest CreateConfiguration call on this instance; it is
        /// null for the default database.
        /// </summary>
        private string _lastUsedDatabaseName;

        protected SessionFactoryFactory(string connectionStringKey,
                                        IEnumerable<Type> mappings)
        {
            ConnectionStringKey = connectionStringKey;
            _mappings = mappings;
        }

        /// <summary>
        /// Builds a new factory on every call; nothing in this class caches it.
        /// </summary>
        public ISessionFactory Create(string databaseName,
                                       bool readOnlyDatabase)
        {
            return CreateConfiguration(databaseName, readOnlyDatabase).BuildSessionFactory();
        }

        public ISessionFactory Create(string databaseName)
        {
            return Create(databaseName, false);
        }

        public ISessionFactory Create()
        {
            return Create(null);
        }

        public Configuration GetConfiguration(string databaseName)
        {
            // Example: after Create("a.db"), GetConfiguration("a.db") returns the captured
            // configuration and GetConfiguration("b.db") returns null. Because null equals null,
            // Create() pairs with GetConfiguration(). On an instance that has never built
            // anything, GetConfiguration() returns whatever the static field holds, which stays
            // null until some instance has built a factory.
            return databaseName == _lastUsedDatabaseName ? _savedConfig : null;
        }

        public Configuration GetConfiguration()
        {
            return GetConfiguration(null);
        }

        private FluentConfiguration CreateConfiguration(string databaseName, bool readonlyDatabase)
        {
            // The name is recorded before the build starts, so it is already set even if the build
            // later fails.
            _lastUsedDatabaseName = databaseName;
            IPersistenceConfigurer? dbConfig = CreateConfigurationWithConnectionString(databaseName, readonlyDatabase);
            FluentConfiguration? cfg = Fluently.Configure().Database(dbConfig);
            foreach (Type mapping in _mappings)
            {
                // Each mapping type is registered in its own Mappings call, and Fluent accumulates
                // all of them.
                cfg.Mappings(m => m.FluentMappings.Add(mapping));
            }
            // The subclass hook is registered before the capturing action, so both act on the same
            // Configuration object when the factory is built.
            ExposeConfiguration(cfg);
            cfg.ExposeConfiguration(ExposeConfig());
            return cfg;
        }

        protected virtual void ExposeConfiguration(FluentConfiguration cfg) { }

        private static Action<Configuration> ExposeConfig()
        {
            // The action does not run here. It runs when Fluent builds the NHibernate
            // Configuration during BuildSessionFactory.
            return c => { _savedConfig = c; };
        }

        protected abstract IPersistenceConfigurer CreateConfigurationWithConnectionString(string databaseName,
                                                                                          bool readOnlyDatabase);
    }
}
