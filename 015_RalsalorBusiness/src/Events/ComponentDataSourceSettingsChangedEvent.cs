/*
 * Event type with a bool payload, signalling changed component data source settings.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    public class ComponentDataSourceSettingsChangedEvent : CompositePresentationEvent<bool>
    {
    }
}
