// Stand-in for Prism (Prism.Interactivity.InteractionRequest), written from the project's
// callers: 012's OpenConfirmWindowAction, OpenModalDialogAction and SelectFileAction (old Prism 4
// code, moved to the Prism.* names) read the request's context and run its callback.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// What an interaction request hands its trigger actions: the notification (context) and the
    /// callback to run when the interaction is over.
    /// </summary>
    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(object context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        public object Context { get; }

        public Action Callback { get; }
    }
}
