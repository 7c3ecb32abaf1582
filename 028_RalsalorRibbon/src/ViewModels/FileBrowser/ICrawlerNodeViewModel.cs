/*
 * One crawler node: a short name, a full name and a settable command.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface ICrawlerNodeViewModel
    {
        string Name { get; set; }
        string FullName { get; set; }

        DelegateCommand Command { get; set; }
    }
}
