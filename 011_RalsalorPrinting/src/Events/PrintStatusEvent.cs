/*
 * Declares an event whose payload maps each IDeviceViewModel to a list of IPrintDocumentTask
 * items.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Servers;
using System.Collections.Generic;

namespace Ralsalor.Printing.Events
{
    public class PrintStatusEvent : CompositePresentationEvent<IDictionary<IDeviceViewModel, IList<IPrintDocumentTask>>> { }
}
