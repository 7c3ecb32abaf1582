/*
 * Serves devices through CachedSingletonRepository, keying each cached device by its Id so
 * repeated reads are answered from memory until a save or delete.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class DeviceRepository : CachedSingletonRepository<IDevice>, IDeviceRepository
    {
        public DeviceRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        protected override int GetIdFor(IDevice item)
        {
            return item.Id;
        }
    }
}
