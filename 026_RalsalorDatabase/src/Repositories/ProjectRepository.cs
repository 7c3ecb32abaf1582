/*
 * Stores projects together with their marking documents and runs the project file schema
 * repairers. Applied repairers are recorded by name in an Updates table, which RepairSchema
 * creates when it is absent. IsMigrationNeeded compares that record with the injected repairers
 * without changing anything. RepairSchema then applies pending repairers in name order and records
 * each one. Save and Delete cascade by hand to each project's documents inside one transactional
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Exceptions;
using NHibernate.Linq;
using Norbeza.Database.Core;
using Ralsalor.Database.Repairers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Database.Repositories
{
    public class ProjectRepository : BaseRepository<IProject>, IProjectRepository
    {
        /// <summary>
        /// Each Updates row holds a repairer's Name in UpdateFile. IF NOT EXISTS lets this
        /// statement run on every repair without error.
        /// </summary>
        private const string CreateUpdatesTableQuery = "CREATE TABLE IF NOT EXISTS \"Updates\" (Id  integer primary key autoincrement, UpdateType integer, UpdateFile TEXT)";
        private readonly IProjectFileSchemaRepairer[] _projectFileSchemaRepairers;

        public ProjectRepository(
            ISessionManager sessionManager, 
            IProjectFileSchemaRepairer[] projectFileSchemaRepairers) 
            : base(sessionManager)
        {
            _projectFileSchemaRepairers = projectFileSchemaRepairers;
        }

        /// <summary>
        /// Eagerly fetches Documents and uses DistinctRootEntity to fold the join's one row per
        /// document back to one project each. It then initialises every document's Markers
        /// collection before returning.
        /// </summary>
        public IList<IProject> GetAllFetch()
        {
            var projects = SessionManager.Run(session => session
                .QueryOver<IProject>()
                .Fetch(x => x.Documents).Eager
                .TransformUsing(NHibernate.Transform.Transformers.DistinctRootEntity)
                .List());

            foreach (var marker in projects.SelectMany(x => x.Documents))
            {
                NHibernateUtil.Initialize(marker.Markers);
            }

            return projects;
        }

        /// <summary>
        /// A failing Updates query, as when the table does not exist yet, reports both migration
        /// and confirmation as needed. For example, with repairers A and B and only A recorded, B
        /// is pending, so migration is needed. Confirmation is needed only if B's Check returns
        /// true or throws while B.IsConfirmationNeeded is true.
        /// </summary>
        public IMigrationInfo IsMigrationNeeded()
        {
            IEnumerable<string> existingUpdates;
            try
            {
                var updatesQuery = SessionManager.Run(session => session.QueryOver<IUpdates>());
                // List runs once here, and the lazy Select is walked again by each Contains call
                // below.
                existingUpdates = updatesQuery.List().Select(x => x.UpdateFile);
            }
            catch (GenericADOException)
            {
                return new MigrationInfo { IsMigrationNeeded = true, IsConfirmationNeeded = true };
            }

            var migrationRequiredList = _projectFileSchemaRepairers
                .Where(x => !existingUpdates.Contains(x.Name))
                .ToList();

            var isMigrationNeeded = migrationRequiredList.Count > 0;
            var isConfirmationNeeded = false;
            foreach (var repairer in migrationRequiredList)
            {
                try
                {
                    if (repairer.Check(SessionManager) && repairer.IsConfirmationNeeded)
                    {
                        isConfirmationNeeded = true;
                        break;
                    }
                }
                catch (GenericADOException)
                {
                    if (!repairer.IsConfirmationNeeded) continue;
                    isConfirmationNeeded = true;
                    break;
                }
            }

            return new MigrationInfo
            {
                IsMigrationNeeded = isMigrationNeeded,
                IsConfirmationNeeded = isConfirmationNeeded
            };
        }

        public override void Save(IProject item)
        {
            SessionManager.RunTransactional(session =>
            {
                session.Save(item);
                // Null Documents, or a null item, give an empty loop here.
                foreach (var document in item?.Documents ?? new List<IMarkingDocument>())
                {
                    session.Save(document);
                }
            });
        }

        public override void Delete(IProject item)
        {
            SessionManager.RunTransactional(session =>
            {
                // Documents are deleted before the project itself, within the same transactional
                // call.
                foreach (var document in item?.Documents ?? new List<IMarkingDocument>())
                {
                    session.Delete(document);
                }
                session.Delete(item);
            });
        }

        /// <summary>
        /// Repairers run in Name order, for example B before C. One already recorded in Updates is
        /// skipped. Otherwise Repair runs only if Check returns true, and the repairer is recorded
        /// with UpdateType 1 either way, so later runs skip it.
        /// </summary>
        public void RepairSchema()
        {
            // The table must exist before the next statement reads from it.
            SessionManager.RunTransactional(session => session.CreateSQLQuery(CreateUpdatesTableQuery).ExecuteUpdate());
            var allUpdates = SessionManager.RunTransactional(session => session.QueryOver<IUpdates>().List());
            foreach (var repairer in _projectFileSchemaRepairers.OrderBy(repairer => repairer.Name))
            {
                var alreadyPatched = allUpdates.FirstOrDefault(x => x.UpdateFile.Equals(repairer.Name));
                if (alreadyPatched != null) continue;

                if (repairer.Check(SessionManager))
                {
                    repairer.Repair(SessionManager);
                }
                SessionManager.RunTransactional(session => session.Save(new Domain.Entities.AppSettings.Updates
                {
                    UpdateFile = repairer.Name,
                    UpdateType = 1
                }));
            }
        }
    }
}
