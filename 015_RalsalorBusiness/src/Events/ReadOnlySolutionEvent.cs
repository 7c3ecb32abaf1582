/*
 * Event type with a bool payload, signalling the solution's read-only state.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    public class ReadOnlySolutionEvent : CompositePresentationEvent<bool>
    {

    }
}
