/*
 * Common state of every file browser: a name, busy, selectable and active flags, and an
 * asynchronous refresh.
 */
using System.Threading.Tasks;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface IFileBrowserViewModel
    {
        string Name { get; }

        bool IsBusy { get; set; }

        bool IsSelectable { get; }

        bool IsActive { get; set; }

        Task RefreshAsync();
    }
}
