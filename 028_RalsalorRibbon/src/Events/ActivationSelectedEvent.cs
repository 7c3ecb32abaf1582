/*
 * Declares an empty event class whose payload is an IActivationViewModel, taken from its generic
 * base.
 */
using Ralsalor.Core.Events;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;
using Prism.Events;

namespace Ralsalor.Ribbon.Events
{
    public class ActivationSelectedEvent : CompositePresentationEvent<IActivationViewModel>
    {
    }
}
