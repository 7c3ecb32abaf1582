/*
 * Pub-sub event whose payload pairs a dialog Guid with a bool result.
 */
using System;
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class CloseModalDialogEvent : CompositePresentationEvent<ModalDialogInfo>
    {
    }

    public class ModalDialogInfo
    {
        public ModalDialogInfo(Guid dialogId, bool result)
        {
            DialogId = dialogId;
            Result = result;
        }

        /// <summary>
        /// Unlike most payloads in these events, both properties have public setters, so a
        /// subscriber can change them.
        /// </summary>
        public Guid DialogId { get; set; }
        public bool Result { get; set; }
    }
}
