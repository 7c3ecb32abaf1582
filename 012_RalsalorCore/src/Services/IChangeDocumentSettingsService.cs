/*
 * Commands that change orientation and rendering option; both take nullable enum parameters, so
 * they can receive null.
 */
using Prism.Commands;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Core.Services
{
    public interface IChangeDocumentSettingsService
    {
        DelegateCommand<MarkerOrientation?> ChangeOrientationCommand { get; }
        DelegateCommand<RenderingOption?> ChangeRenderingOptionCommand { get; }
    }
}
