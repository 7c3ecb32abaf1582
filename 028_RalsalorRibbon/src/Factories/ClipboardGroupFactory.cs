/*
 * Builds the clipboard ribbon group with new button view models on every call. Each button is
 * bound to a command owned by the clipboard command service, so every group built shares those
 * commands.
 */
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Properties;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Paste as the large button, cut and copy as small ones, all on the clipboard commands.
    /// </summary>
    public class ClipboardGroupFactory : IClipboardGroupFactory
    {
        private readonly IClipboardCommandService _clipboardCommandService;

        public ClipboardGroupFactory(IClipboardCommandService clipboardCommandService)
        {
            _clipboardCommandService = clipboardCommandService;
        }

        public RibbonGroupViewModel CreateClipboardGroup()
        {
            var paste = new RibbonButtonViewModel(Resources.RibbonClipboardGroupPasteButtonName, ButtonSize.Large,
                SymbolCode.Paste, _clipboardCommandService.PasteCommand);
            var cut = new RibbonButtonViewModel(Resources.RibbonClipboardGroupCutButtonName, ButtonSize.Medium,
                SymbolCode.Cut, _clipboardCommandService.CutCommand);
            var copy = new RibbonButtonViewModel(Resources.RibbonClipboardGroupCopyButtonName, ButtonSize.Medium,
                SymbolCode.Copy, _clipboardCommandService.CopyCommand);

            // Paste's image also marks the group, and cut and copy are wrapped together in one
            // button group placed after the large paste button.
            return new RibbonGroupViewModel(Resources.RibbonClipboardGroupName, SymbolCode.Paste,
                paste, new RibbonButtonGroupViewModel(cut, copy));
        }
    }
}
