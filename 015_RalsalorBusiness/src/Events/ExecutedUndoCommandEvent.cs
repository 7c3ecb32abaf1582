/*
 * Event type carrying the trackable command, raised after an undo command executed.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    public class ExecutedUndoCommandEvent : CompositePresentationEvent<ITrackableCommand>
    {
    }
}
