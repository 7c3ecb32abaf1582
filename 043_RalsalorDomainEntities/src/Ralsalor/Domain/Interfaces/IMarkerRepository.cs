/*
 * Marker repository that adds a lookup of all markers for one document id.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Domain.Interfaces
{
    public interface IMarkerRepository : IBaseRepository<IMarker>
    {
        IList<IMarker> GetAllFor(int documentId);
    }
}
