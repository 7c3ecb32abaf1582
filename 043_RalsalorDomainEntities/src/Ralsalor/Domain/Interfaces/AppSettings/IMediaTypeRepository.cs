using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// Media types, cached by their Id.
    /// </summary>
    public interface IMediaTypeRepository : IBaseRepository<IMediaType>
    {
    }
}
