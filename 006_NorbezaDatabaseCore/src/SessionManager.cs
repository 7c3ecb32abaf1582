/*
 * Runs caller code against a single NHibernate session that is opened when first needed, either
 * inside a read-committed transaction or without one. The session factory is kept in the injected
 * storage, so managers that share a storage also share one factory, which is created on first use
 * through CreateSessionFactory. Every public call takes this instance's lock, so calls on one
 * manager run one at a time. When a call fails, the session is closed and the next call opens a
 * fresh one.
 */
using System;
using System.Data;
using NHibernate;

namespace Norbeza.Database.Core
{
    public class SessionManager : ISessionManager
    {
        private readonly ISessionFactoryStorage _sessionFactoryStorage;

        protected ISessionFactoryFactory SessionFactoryFactory { get; }
        protected ISessionFactory SessionFactory
        {
            get => _sessionFactoryStorage.Factory;
            set => _sessionFactoryStorage.Factory = value;
        }

        /// <summary>
        /// The current session; it is replaced whenever it is null or has been closed.
        /// </summary>
        protected ISession Session { get; set; }
        /// <summary>
        /// A lock object for this instance only. Monitor locks are reentrant, so the nested lock in
        /// SessionInstance during a public call does not deadlock.
        /// </summary>
        protected object Locker { get; }

        public SessionManager(ISessionFactoryFactory sessionFactoryFactory,
                              ISessionFactoryStorage sessionFactoryStorage)
        {
            _sessionFactoryStorage = sessionFactoryStorage;
            SessionFactoryFactory = sessionFactoryFactory;
            Locker = new object();
        }

        private ISessionFactory SessionFactoryInstance
        {
            get
            {
                lock (Locker)
                {
                    // The first reader builds the factory and stores it in the shared storage;
                    // later readers reuse the stored one.
                    return SessionFactory ?? (SessionFactory = CreateSessionFactory());
                }
            }
        }

        protected virtual ISessionFactory CreateSessionFactory()
        {
            return SessionFactoryFactory.Create();
        }

        private ISession SessionInstance
        {
            get
            {
                lock (Locker)
                {
                    // A session that was closed after an error is replaced here, which is how the
                    // manager recovers on its next call.
                    if (Session == null || !Session.IsOpen)
                    {
                        Session = SessionFactoryInstance.OpenSession();
                    }
                    return Session;
                }
            }
        }

        public T RunTransactional<T>(Func<ISession, T> transactionalFunction)
        {
            lock (Locker)
            {
                try
                {
                    // Because everything runs under the lock, BeginTransaction and the function
                    // both get the same open session.
                    using (ITransaction? transaction = SessionInstance.BeginTransaction(IsolationLevel.ReadCommitted))
                    {
                        try
                        {
                            T result = transactionalFunction(SessionInstance);
                            transaction.Commit();
                            return result;
                        }
                        catch (Exception)
                        {
                            // Any exception from the function or from Commit rolls back and closes
                            // the session before it propagates. Only a TransactionException is
                            // then wrapped by the outer handler.
                            transaction.Rollback();
                            SessionInstance.Close();
                            throw;
                        }
                    }
                }
                catch (TransactionException e)
                {
                    // Reached for a TransactionException from BeginTransaction, Commit, Rollback
                    // or the caller's code; it is wrapped in a RollbackException with the original
                    // kept inside.
                    SessionInstance.Close();
                    throw new RollbackException("Operation Failed", e);
                }
            }
        }

        public void RunTransactional(Action<ISession> action)
        {
            lock (Locker)
            {
                try
                {
                    using (ITransaction? transaction = SessionInstance.BeginTransaction(IsolationLevel.ReadCommitted))
                    {
                        try
                        {
                            action(SessionInstance);
                            transaction.Commit();
                        }
                        catch (Exception)
                        {
                            // Same failure handling as the generic overload: roll back, close the
                            // session, then rethrow.
                            transaction.Rollback();
                            SessionInstance.Close();
                            throw;
                        }
                    }
                }
                catch (TransactionException e)
                {
                    SessionInstance.Close();
                    throw new RollbackException("Operation Failed", e);
                }
            }
        }

        public T Run<T>(Func<ISession, T> selectFunction)
        {
            lock (Locker)
            {
                try
                {
                    // No transaction is started. On failure the session is closed and the
                    // exception is rethrown unchanged, never wrapped.
                    return selectFunction(SessionInstance);
                }
                catch (Exception)
                {
                    SessionInstance.Close();
                    throw;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposes only the current session. The factory stays in the shared storage for other
            // managers to use.
            Session?.Dispose();
        }
    }
}
