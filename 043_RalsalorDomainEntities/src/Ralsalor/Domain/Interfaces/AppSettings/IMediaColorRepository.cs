using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// Media colours, cached by their Id.
    /// </summary>
    public interface IMediaColorRepository : IBaseRepository<IMediaColor>
    {
    }
}
