/*
 * Prism event whose bool payload says whether the modal dialog being closed was confirmed.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class CloseModalEvent : CompositePresentationEvent<bool> { }
}
