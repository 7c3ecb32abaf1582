/*
 * Filter tree node with a UI Automation ToggleState check and the state last applied. It also
 * holds child nodes, text, an item count, and a collection returned by GetWithChilds.
 */
namespace Ralsalor.Core
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Automation;

    public interface IFilteringTreeNode
    {
        ToggleState CheckState { get; set; }
        ObservableCollection<IFilteringTreeNode> ChildNodes { get; }
        ToggleState LastAppliedCheckState { get; set; }
        String NodeText { get; }
        int NumberOfItems { get; set; }
        Collection<IFilteringTreeNode> GetWithChilds();
    }
}
