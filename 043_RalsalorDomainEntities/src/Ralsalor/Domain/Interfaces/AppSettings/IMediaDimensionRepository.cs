using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// Media dimensions, cached by their Id.
    /// </summary>
    public interface IMediaDimensionRepository : IBaseRepository<IMediaDimension>
    {
    }
}
