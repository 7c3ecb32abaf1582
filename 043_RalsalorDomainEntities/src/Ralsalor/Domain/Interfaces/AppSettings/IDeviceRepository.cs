using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// Devices (printers), cached by their Id.
    /// </summary>
    public interface IDeviceRepository : IBaseRepository<IDevice>
    {
    }
}
