/*
 * Event type carrying a trackable command to be run as an undo or redo step.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    public class RunUndoRedoCommandEvent : CompositePresentationEvent<ITrackableCommand>
    {
    }
}
