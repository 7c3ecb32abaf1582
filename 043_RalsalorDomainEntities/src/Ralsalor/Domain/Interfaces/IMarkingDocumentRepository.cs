using Ralsalor.Domain.Entities;

namespace Ralsalor.Domain.Interfaces
{
    /// <summary>
    /// Marking document storage with the common operations only.
    /// </summary>
    public interface IMarkingDocumentRepository : IBaseRepository<IMarkingDocument>
    {
    }
}
