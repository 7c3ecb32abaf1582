using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// The licence records.
    /// </summary>
    public interface ILicenseRepository : IBaseRepository<ILicense>
    {
    }
}
