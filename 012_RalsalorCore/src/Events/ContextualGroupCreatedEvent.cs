/*
 * Pub-sub event whose payload is an IRibbonContextualGroupViewModel.
 */
using Prism.Events;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Events
{
    public class ContextualGroupCreatedEvent : CompositePresentationEvent<IRibbonContextualGroupViewModel>
    {
    }
}
