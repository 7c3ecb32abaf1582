/*
 * Declares an empty event class whose payload is a bool, taken from its generic base.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.Ribbon.Events
{
    public class LicenseDialogBusyEvent : CompositePresentationEvent<bool>
    {
    }
}
