using NHibernate;

namespace Norbeza.Database.Core
{
    /// <summary>
    /// Holds one session factory so that several session managers can share it instead of each
    /// building its own.
    /// </summary>
    public class SessionFactoryStorage : ISessionFactoryStorage
    {
        public ISessionFactory Factory { get; set; }
    }
}
