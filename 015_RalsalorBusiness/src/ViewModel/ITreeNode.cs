/*
 * A node in a tree view, with filter visibility, an edit command, an editing flag, an enabled
 * state and the object to save for it.
 */
using Prism.Commands;
using System.Windows;

namespace Ralsalor.Business.ViewModel
{
    public interface ITreeNode
    {
        Visibility FilterVisibility { get; set; }
        DelegateCommand EditCommand { get; }
        object ObjectForSave();
        bool IsEnabled { get; }
        bool IsEditing { get; set; }
    }
}
