/*
 * Marking document repository with only the base behaviour: get all, get by id, save and delete.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces;

namespace Ralsalor.Database.Repositories
{
    public class MarkingDocumentRepository : BaseRepository<IMarkingDocument>, IMarkingDocumentRepository
    {
        public MarkingDocumentRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }
    }
}
