/*
 * A pane with a read-only id and an active state that can be set.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface IActivablePaneViewModel
    {
        int PaneId { get;  }

        bool IsActive { get; set; }
    }
}
