using System;
using NHibernate;

namespace Norbeza.Database.Core
{
    /// <summary>
    /// Runs database work on one shared session, with or without a transaction.
    /// </summary>
    public interface ISessionManager : IDisposable
    {
        /// <summary>
        /// Runs the specified <paramref name="transactionalFunction"/> as part of transaction, returning the result.
        /// </summary>
        /// <typeparam name="T">the type of <paramref name="transactionalFunction"/>'s output</typeparam>
        /// <param name="transactionalFunction">a function whose output type is T.</param>
        /// <returns>
        /// The result of <paramref name="transactionalFunction"/>
        /// </returns>
        /// <exception cref="RollbackException">If NHibernate reports a transaction error - the session is closed and the error is wrapped.</exception>
        T RunTransactional<T>(Func<ISession, T> transactionalFunction);

        /// <summary>
        /// Runs the specified <paramref name="action"/> as part of transaction.
        /// </summary>
        /// <param name="action">an action which invokes database operations - does not return a value.</param>
        /// <exception cref="RollbackException">If NHibernate reports a transaction error - the session is closed and the error is wrapped.</exception>
        void RunTransactional(Action<ISession> action);

        /// <summary>	
        /// Runs the specified <paramref name="selectFunction"/> returning the result.
        /// </summary>
        /// <typeparam name="T">the type of <paramref name="selectFunction"/>'s output</typeparam>
        /// <param name="selectFunction">a function whose output type is T.</param>
        /// <returns>
        /// The result of <paramref name="selectFunction"/>
        /// </returns>
        T Run<T>(Func<ISession, T> selectFunction);
    }
}
