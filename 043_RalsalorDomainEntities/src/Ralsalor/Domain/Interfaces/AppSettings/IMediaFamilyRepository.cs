using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// Media families, cached by their Id.
    /// </summary>
    public interface IMediaFamilyRepository : IBaseRepository<IMediaFamily>
    {
    }
}
