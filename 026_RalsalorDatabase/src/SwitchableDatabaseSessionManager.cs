/*
 * Session manager whose session factory is built for a database name that can change at run time.
 * SwitchDatabase stores the new name and drops the current session and factory while holding the
 * shared lock. CreateSessionFactory builds a factory from whatever name is stored at that moment.
 */
using NHibernate;
using Norbeza.Database.Core;

namespace Ralsalor.Database
{
    public class SwitchableDatabaseSessionManager : SessionManager, ISwitchableDatabaseSessionManager
    {
        public SwitchableDatabaseSessionManager(ISessionFactoryFactory sessionFactoryFactory, ISessionFactoryStorage sessionFactoryStorage) : base(sessionFactoryFactory, sessionFactoryStorage)
        {
            // Until SwitchDatabase is called, the factory is created with a null name.
            _databaseName = null;
        }

        protected override ISessionFactory CreateSessionFactory()
        {
            return SessionFactoryFactory.Create(_databaseName);
        }

        public void SwitchDatabase(string databaseName)
        {
            lock (Locker)
            {
                // Switching to the name already in use keeps the open session and factory
                // untouched.
                if (string.Equals(_databaseName, databaseName)) return;
                _databaseName = databaseName;

                if (Session != null && Session.IsOpen)
                {
                    Session.Close();
                    Session.Dispose();
                }
                Session = null;

                // Without a factory there is nothing more to close, and the new name is already
                // stored.
                if (SessionFactory == null) return;
                if (SessionFactory.IsClosed == false)
                {
                    SessionFactory.Close();
                }

                // Clearing both the session and the factory ensures neither is reused for the new
                // database name.
                SessionFactory = null;
            }
        }

        private string _databaseName;
    }
}
