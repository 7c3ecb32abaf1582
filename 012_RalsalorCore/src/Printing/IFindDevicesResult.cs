/*
 * Result of a device search: one task for each device being resolved, and the unique ids to
 * remove.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsalor.Core.Printing
{
    public interface IFindDevicesResult
    {
        IList<Task<IDeviceDetails>> Tasks { get; set; }
        IList<int> UniqueIdsToRemove { get; set; }
    }
}
