/*
 * Extends the marker settings contract with a command that applies a template in a given mode and
 * a command that opens the layout edit dialog.
 */
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Prism.Commands;

namespace Ralsalor.Business.Service
{
    public interface ITemplateService : IMarkerSettingsService
    {
        StructDelegateCommand<ApplyTemplateMode> ApplyTemplateCommand { get; }
        DelegateCommand OpenLayoutEditDialogCommand { get; }
    }
}
