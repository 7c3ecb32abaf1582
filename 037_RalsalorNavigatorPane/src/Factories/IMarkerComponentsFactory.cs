/*
 * Declares a factory contract that turns one component's settings into a view model for that
 * marker component.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.NavigatorPane.Factories
{
    public interface IMarkerComponentsFactory
    {
        IComponentViewModel CreateFor(IComponentSettings settings);
    }
}
