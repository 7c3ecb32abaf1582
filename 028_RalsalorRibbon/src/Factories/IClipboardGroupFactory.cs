using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Builds the clipboard group (cut, copy, paste).
    /// </summary>
    public interface IClipboardGroupFactory
    {
        RibbonGroupViewModel CreateClipboardGroup();
    }
}
