/*
 * Adds to the base marker repository a query for all markers that belong to one marking document.
 */
using System.Linq;
using Norbeza.Database.Core;
using NHibernate.Criterion;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces;
using NHibernate.Transform;
using System.Collections.Generic;

namespace Ralsalor.Database.Repositories
{
    public class MarkerRepository : BaseRepository<IMarker>, IMarkerRepository
    {
        public MarkerRepository(ISessionManager sessionManager) : base(sessionManager)
        {
            
        }

        public IList<IMarker> GetAllFor(int documentId)
        {
            // Loads each marker's Data collection eagerly in the same query. The join repeats a
            // marker once per data row, so DistinctRootEntity collapses the results to one entry
            // per marker.
            return SessionManager.Run(session =>
                session.QueryOver<IMarker>()
                    .Where(x => x.MarkingDocument.Id == documentId)
                    .Fetch(x => x.Data).Eager
                    .TransformUsing(Transformers.DistinctRootEntity)
                    .List());
        }
    }
}
