/*
 * Event type carrying a trackable command to be pushed onto the undo/redo history.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    public class PushUndoRedoCommandEvent : CompositePresentationEvent<ITrackableCommand>
    {
    }
}
