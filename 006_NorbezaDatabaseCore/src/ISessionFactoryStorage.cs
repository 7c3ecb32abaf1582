/*
 * Holds one NHibernate session factory so that several consumers can share it.
 */
using NHibernate;

namespace Norbeza.Database.Core
{
    public interface ISessionFactoryStorage
    {
        ISessionFactory Factory { get; set; }
    }
}
