/*
 * Generic repository that runs each operation through the session manager. GetAll and GetById run
 * through Run, while Save and Delete run through RunTransactional. Every member is virtual so
 * derived repositories can override it.
 */
using System.Collections.Generic;
using Norbeza.Database.Core;
using Ralsalor.Domain.Interfaces;
using NHibernate;

namespace Ralsalor.Database.Repositories
{
    public class BaseRepository<T> : IBaseRepository<T> where T: class
    {
        protected ISessionManager SessionManager { get; }

        public BaseRepository(ISessionManager sessionManager)
        {
            SessionManager = sessionManager;
        }

        public virtual IList<T> GetAll()
        {
            return SessionManager.Run(session => session.QueryOver<T>().List());
        }

        public virtual void Save(T item)
        {
            SessionManager.RunTransactional(session => session.Save(item));
        }

        public virtual void Delete(T item)
        {
            // A null item is ignored instead of being handed to the session.
            if (item == null)
                return;

            SessionManager.RunTransactional(session => session.Delete(item));
        }

        public virtual T GetById(int id)
        {
            // Looks up by primary key. NHibernate's Get returns null when no row has that id.
            return SessionManager.Run(session => session.Get<T>(id));
        }
    }
}
