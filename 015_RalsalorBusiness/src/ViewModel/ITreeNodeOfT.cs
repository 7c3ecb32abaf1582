/*
 * Adds a settable name and an observable collection of children of reference type T.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.Business.ViewModel
{
    public interface ITreeNode<T> : ITreeNode where T : class
    {
        string Name { get; set; }
        ObservableCollection<T> Children { get; }
    }
}
