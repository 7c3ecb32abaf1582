/*
 * Result of a device search: pending tasks that each yield one device's details, plus a list of
 * unique ids marked for removal.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralsalor.Core.Printing;

namespace Ralsalor.Core.Printing
{
    public class FindDevicesResult : IFindDevicesResult
    {
        public IList<Task<IDeviceDetails>> Tasks { get; set; }

        public IList<int> UniqueIdsToRemove { get; set; }

        public FindDevicesResult() : this(new List<Task<IDeviceDetails>>(), new List<int>())
        {
        }

        /// <summary>
        /// Stores the given lists as they are. The parameterless overload passes two empty lists,
        /// so neither property starts out null.
        /// </summary>
        public FindDevicesResult(IList<Task<IDeviceDetails>> tasks, IList<int> toRemove)
        {
            Tasks = tasks;
            UniqueIdsToRemove = toRemove;
        }
    }
}
