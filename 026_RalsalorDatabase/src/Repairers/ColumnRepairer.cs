/*
 * Adds one missing column to a table. Subclasses supply the table, column, type and default. Check
 * reports whether the column is absent, and Repair adds it with ALTER TABLE as NOT NULL with that
 * default.
 */
using NHibernate;
using Newtonsoft.Json;
using NHibernate.Criterion;
using NHibernate.Exceptions;
using NHibernate.SqlCommand;
using Norbeza.Database.Core;

namespace Ralsalor.Database.Repairers
{
    public abstract class ColumnRepairer
    {
        public abstract string ColumnName { get; }
        public abstract string TableName { get; }
        public abstract string ColumnType { get; }
        public abstract string DefaultValue { get; }
        /// <summary>
        /// Fixed at false, and subclasses cannot change it because the property is neither virtual
        /// nor abstract.
        /// </summary>
        public bool IsConfirmationNeeded => false;

        public void Repair(ISessionManager sessionManager)
        {
            sessionManager
                .RunTransactional(session => session.CreateSQLQuery($"ALTER TABLE [{TableName}] ADD COLUMN `{ColumnName}` {ColumnType} NOT NULL DEFAULT {DefaultValue}"))
                .ExecuteUpdate();
        }

        /// <summary>
        /// Returns true when selecting the column throws GenericADOException, taken to mean the
        /// column is absent. Returns false when the select runs.
        /// </summary>
        public bool Check(ISessionManager sessionManager)
        {
            try
            {
                sessionManager.RunTransactional(session => session.CreateSQLQuery($"SELECT {ColumnName} FROM [{TableName}]")).ExecuteUpdate();
                return false;
            }
            catch (GenericADOException)
            {
                return true;
            }
        }
    }
}
