using Ralsalor.Core.Events;
using System;

namespace Ralsalor.Printing.Events
{
    /// <summary>
    /// Object that request devices status.
    /// </summary>
    public class DeviceStatusRequestEvent : CompositePresentationEvent<bool>
    {

    }
}
