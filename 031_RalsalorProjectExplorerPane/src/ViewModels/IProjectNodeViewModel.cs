/*
 * Contract for a project tree node that exposes its project; its generic tree members use
 * DeviceNodeViewModel.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public interface IProjectNodeViewModel : Ralsalor.Business.ViewModel.ITreeNode<DeviceNodeViewModel>, Ralsalor.Business.ViewModel.ITreeNode
    {
        IProject Project { get; }
    }
}
