/*
 * Reads marking rows for one printer and group from a Winsign SQLite file and turns them into a
 * DataResult for the import. Process opens a short-lived session on the connection's file and runs
 * a SQL query built from the management service's query info. It maps the results onto WinsignData
 * and has the service convert them into data rows. Column names and the connection's settings are
 * then derived from the first row's column count. Parse, ADO, configuration and rollback
 * exceptions are published as an IOException through ReportExceptionEvent instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FluentNHibernate.Cfg;
using NHibernate;
using NHibernate.Exceptions;
using NHibernate.Transform;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.ErrorReporter;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Service
{
    internal class WinsignDataSourceConnector : IDataSourceConnector
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IErrorProcessor errorProcessor;
        private readonly _AppDomain appDomain;
        private readonly IDataImportManagementService dataImportService;
        private readonly ISerializer serializer;

        private readonly ISQLiteSessionFactoryAide sqLiteSessionFactoryAide;

        public WinsignDataSourceConnector(IEventAggregator eventAggregator, IDataImportManagementService dataImportService, IErrorProcessor errorProcessor, _AppDomain appDomain, ISerializer serializer, ISQLiteSessionFactoryAide sqLiteSessionFactoryAide)
        {
            this.eventAggregator = eventAggregator;
            this.errorProcessor = errorProcessor;
            this.appDomain = appDomain;
            this.serializer = serializer;
            this.sqLiteSessionFactoryAide = sqLiteSessionFactoryAide;

            this.dataImportService = dataImportService;
        }

        public bool IsSupported(IConnectionViewModel connectionViewModel)
        {
            return connectionViewModel is IWinsignConnectionViewModel;
        }

        public DataResult Process(IConnectionViewModel connection)
        {
            var winSignConnection = connection as IWinsignConnectionViewModel;
            if (winSignConnection == null)
            {
                // A connection of another kind yields null rather than an empty result.
                return null;
            }

            var dataRows = new List<DataRow>();

            var printerId = winSignConnection.PrinterId;
            // doubleSide is true when any deserialized template component is double-side frame
            // settings; it shapes both the row conversion and the created context.
            var doubleSide = serializer.Deserialize<IList<IComponentSettings>>(connection.MarkingDocumentTemplate).OfType<IDoubleSideFrameSettings>().Any();

            var isSuccess = true;
            try
            {
                // A new factory and storage are built on every call, so each Process opens and
                // disposes its own session factory for the file.
                var sqliteSessionFactoryFactory = new SqliteSessionFactoryFactory(null, new List<Type>(), sqLiteSessionFactoryAide);

                var sessionFactoryStorage = new SessionFactoryStorage();
                using (var sessionManager = new WinsignSessionManager(sqliteSessionFactoryFactory, sessionFactoryStorage, winSignConnection.FileName))
                {
                    // The generated SQL must contain a Group parameter, which is bound to the
                    // connection's group name.
                    var winsignDatas = sessionManager.RunTransactional(session => CreateSqlQuery(session, printerId)
                        .SetResultTransformer(Transformers.AliasToBean(typeof(WinsignData)))
                        .SetParameter("Group", winSignConnection.GroupName)
                        .List<WinsignData>());

                    var parsedData = dataImportService.ConvertToDataRow(printerId, winsignDatas.Cast<IWinsignData>().ToList(), doubleSide);

                    dataRows.AddRange(parsedData.Rows.Cast<DataRow>());
                }
            }
            catch (WinsignParseException ex)
            {
                // Unlike the other handlers, this one also passes the exception to the error
                // processor and leaves isSuccess true.
                errorProcessor.Process(appDomain, ex);
                eventAggregator.GetEvent<ReportExceptionEvent>().Publish(new IOException(ex.Message, ex));
            }
            catch (GenericADOException ex)
            {
                eventAggregator.GetEvent<ReportExceptionEvent>().Publish(new IOException(ex.Message, ex));
                isSuccess = false;
            }
            catch (FluentConfigurationException ex)
            {
                eventAggregator.GetEvent<ReportExceptionEvent>().Publish(new IOException(ex.Message, ex));
                isSuccess = false;
            }
            catch (RollbackException ex)
            {
                eventAggregator.GetEvent<ReportExceptionEvent>().Publish(new IOException(ex.Message, ex));
                isSuccess = false;
            }

            // After any caught failure dataRows is empty, so columnCount is 0 and names and
            // settings are still built. Settings are overwritten on every path past the type
            // check.
            var firstRow = dataRows.FirstOrDefault();
            var columnCount = firstRow != null ? firstRow.RowData.Count : 0;
            var columnNames = dataImportService.CreateColumnNames(printerId, columnCount);
            connection.Settings = dataImportService.CreateWinSignContext(printerId, columnCount, doubleSide);

            return new DataResult(dataRows, columnNames, isSuccess);
        }

        private IQuery CreateSqlQuery(ISession session, int printerId)
        {
            // The query info chooses the SQL text and the type of each result column for this
            // printer.
            var queryResult = dataImportService.CreateDataImportQueryInfo(printerId);

            var query = session.CreateSQLQuery(queryResult.SqlQuery);

            // Each listed column is registered with its NHibernate type, so AliasToBean can assign
            // Int32, Boolean and String values to the matching WinsignData properties.
            queryResult.IntegerColumns.ForEach(x => query.AddScalar(x, NHibernateUtil.Int32));
            queryResult.BooleanColumns.ForEach(x => query.AddScalar(x, NHibernateUtil.Boolean));
            queryResult.StringColumns.ForEach(x => query.AddScalar(x, NHibernateUtil.String));

            return query;
        }
    }
}
