/*
 * Contract for building NHibernate session factories for an optional database name and optional
 * read-only access, and for getting the configuration behind the latest build.
 */
using NHibernate;
using NHibernate.Cfg;

namespace Norbeza.Database.Core
{
    public interface ISessionFactoryFactory
    {
        ISessionFactory Create(string databaseName,
                               bool readOnlyDatabase);

        ISessionFactory Create(string databaseName);

        ISessionFactory Create();

        Configuration GetConfiguration(string databaseName);

        Configuration GetConfiguration();
    }
}
