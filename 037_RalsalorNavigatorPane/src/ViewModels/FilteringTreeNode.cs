/*
 * Models one node of a tree of check boxes that filters marker errors by status and type. The
 * check state moves both ways: setting a node pushes the value down to its children, and a child's
 * change makes its parent recompute from all its children. Each node watches its own children
 * through their PropertyChanged events, which it subscribes to as they join ChildNodes. The node
 * counts are set from outside, and a status node only totals its type nodes when
 * RefreshNumberOfItems is called.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Automation;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels
{
    /// <summary>
    /// Node of the marker error filter tree. Nodes start checked. Checking or unchecking a node
    /// does the same to all its children; a node with children shows On or Off when all of them
    /// agree and Indeterminate otherwise.
    /// </summary>
    public class FilteringTreeNode : BindableBase, IFilteringTreeNode
    {
        private ToggleState _checkState = ToggleState.On;
        /// <summary>
        /// Stored apart from CheckState; no code here changes it except its own setter.
        /// </summary>
        private ToggleState _lastAppliedCheckState = ToggleState.On;
        private int _numberOfItems;
        /// <summary>
        /// True while the state is being derived from the children, so the setter does not push
        /// that derived value back down.
        /// </summary>
        private bool _updatingFromChildren;

        public FilteringTreeNode(string nodeText)
        {
            NodeText = nodeText;
            ChildNodes = new ObservableCollection<IFilteringTreeNode>();
            ChildNodes.CollectionChanged += ChildNodesChanged;
        }

        public string NodeText { get; }

        public ObservableCollection<IFilteringTreeNode> ChildNodes { get; }

        public ToggleState CheckState
        {
            get => _checkState;
            set
            {
                // Indeterminate is only ever derived from the children, so it is never pushed down
                // to them.
                if (!SetProperty(ref _checkState, value) || _updatingFromChildren || value == ToggleState.Indeterminate)
                {
                    return;
                }

                foreach (var child in ChildNodes)
                {
                    // Each child's change calls UpdateFromChildren here. If a parent with two Off
                    // children is set On, it turns Indeterminate after the first child and On
                    // again after the second.
                    child.CheckState = value;
                }
            }
        }

        public ToggleState LastAppliedCheckState
        {
            get => _lastAppliedCheckState;
            set => SetProperty(ref _lastAppliedCheckState, value);
        }

        public int NumberOfItems
        {
            get => _numberOfItems;
            set => SetProperty(ref _numberOfItems, value);
        }

        /// <summary>
        /// Returns the node first, then its descendants depth first: A with children B (child C)
        /// and D gives A, B, C, D.
        /// </summary>
        public Collection<IFilteringTreeNode> GetWithChilds()
        {
            var result = new Collection<IFilteringTreeNode> { this };
            foreach (var node in ChildNodes.SelectMany(e => e.GetWithChilds()))
            {
                result.Add(node);
            }

            return result;
        }

        private void ChildNodesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Null item lists count as empty, and children without INotifyPropertyChanged are not
            // watched.
            foreach (var child in e.OldItems?.OfType<INotifyPropertyChanged>() ?? Enumerable.Empty<INotifyPropertyChanged>())
            {
                child.PropertyChanged -= ChildPropertyChanged;
            }

            foreach (var child in e.NewItems?.OfType<INotifyPropertyChanged>() ?? Enumerable.Empty<INotifyPropertyChanged>())
            {
                child.PropertyChanged += ChildPropertyChanged;
            }

            UpdateFromChildren();
        }

        private void ChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CheckState))
            {
                UpdateFromChildren();
            }
        }

        private void UpdateFromChildren()
        {
            // With no children left, the node keeps the state it last had.
            if (ChildNodes.Count == 0)
            {
                return;
            }

            // Children On, On give On; On, Off give Indeterminate.
            var first = ChildNodes[0].CheckState;
            _updatingFromChildren = true;
            CheckState = ChildNodes.All(e => e.CheckState == first) ? first : ToggleState.Indeterminate;
            _updatingFromChildren = false;
        }
    }

    /// <summary>
    /// Node that groups the issues of one validation status; its count is the sum of its error
    /// type nodes.
    /// </summary>
    public class ErrorStatusFilteringTreeNode : FilteringTreeNode
    {
        public ErrorStatusFilteringTreeNode(string nodeText, ValidationInfoStatus validationInfoStatus)
            : base(nodeText)
        {
            ValidationInfoStatus = validationInfoStatus;
        }

        public ValidationInfoStatus ValidationInfoStatus { get; }

        public void RefreshNumberOfItems()
        {
            // Only the direct children are added, so each type node's count must already be set.
            NumberOfItems = ChildNodes.Sum(e => e.NumberOfItems);
        }
    }

    /// <summary>
    /// Node of one validation error type.
    /// </summary>
    public class ErrorFilteringTreeNode : FilteringTreeNode
    {
        public ErrorFilteringTreeNode(string nodeText, ValidationErrorType validationErrorType)
            : base(nodeText)
        {
            ValidationErrorType = validationErrorType;
        }

        public ValidationErrorType ValidationErrorType { get; }
    }
}
