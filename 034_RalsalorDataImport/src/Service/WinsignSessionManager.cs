/*
 * Session manager bound to one database file: CreateSessionFactory builds a factory for that file,
 * and Dispose closes any open session and factory and clears both references, so after disposal
 * the manager holds neither.
 */
using System;
using NHibernate;
using Norbeza.Database.Core;

namespace Ralsalor.DataImport.Service
{
    public sealed class WinsignSessionManager : SessionManager, IDisposable
    {
        private readonly string fileName;

        public WinsignSessionManager(ISessionFactoryFactory sessionFactoryFactory, ISessionFactoryStorage sessionFactoryStorage, string fileName)
            : base(sessionFactoryFactory, sessionFactoryStorage)
        {
            this.fileName = fileName;
        }

        protected override ISessionFactory CreateSessionFactory()
        {
            return SessionFactoryFactory.Create(fileName, true);
        }

        /// <summary>
        /// The disposing flag is not checked; the same cleanup runs on both dispose paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Each object is closed only when still open, so disposing twice finds null references
            // and does nothing more.
            if (Session != null && Session.IsOpen)
            {
                Session.Close();
                Session.Dispose();
            }
            Session = null;

            if (SessionFactory != null && !SessionFactory.IsClosed)
            {
                SessionFactory.Close();
            }
            SessionFactory = null;
        }
    }
}
