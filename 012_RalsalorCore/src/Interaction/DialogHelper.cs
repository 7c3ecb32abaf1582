/*
 * Holds a pair of actions that show and close one dialog, so a caller can open it now and close it
 * later.
 */
using System;

namespace Ralsalor.Core.Interaction
{
    public class DialogHelper
    {
        public DialogHelper(Action openAction, Action closeAction)
        {
            OpenAction = openAction;
            CloseAction = closeAction;
        }

        public Action OpenAction { get; }

        public Action CloseAction { get; }
    }
}
