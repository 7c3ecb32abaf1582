/*
 * Lists the group names stored in the tblGroup table of a Winsign SQLite file, using a session
 * manager created and disposed for that one call. ADO, configuration and rollback exceptions are
 * swallowed and give null, so a caller gets null on those failures rather than an empty list.
 */
using System;
using System.Collections.Generic;
using FluentNHibernate.Cfg;
using NHibernate;
using NHibernate.Exceptions;
using Norbeza.Database.Core;
using Ralsalor.Core.DataImport;

namespace Ralsalor.DataImport.Service
{
    public class WinsignService : IWinsignService
    {
        private readonly ISQLiteSessionFactoryAide sqLiteSessionFactoryAide;
        private const string Query = "Select GroupName From tblGroup";

        public WinsignService(ISQLiteSessionFactoryAide sqLiteSessionFactoryAide)
        {
            this.sqLiteSessionFactoryAide = sqLiteSessionFactoryAide;
        }

        public IList<string> GetGroupNamesFor(string fileName)
        {
            try
            {
                var sessionFactoryFactory = new SqliteSessionFactoryFactory(null, new List<Type>(), sqLiteSessionFactoryAide);
                var sessionFactoryStorage = new SessionFactoryStorage();
                using (var sessionManager = new WinsignSessionManager(sessionFactoryFactory, sessionFactoryStorage, fileName))
                {
                    // The using block disposes the manager after the list is returned, which
                    // closes the session and the session factory.
                    return sessionManager.RunTransactional<IList<string>>(session => session.CreateSQLQuery(Query).List<string>());
                }
            }
            catch (GenericADOException)
            {
            }
            catch (FluentConfigurationException)
            {
            }
            catch (RollbackException)
            {
            }

            return null;
        }
    }
}
