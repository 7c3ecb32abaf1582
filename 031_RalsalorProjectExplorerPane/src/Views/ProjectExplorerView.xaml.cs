using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Ralsalor.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.ViewModels;
using Prism;
using Prism.Common;
using Prism.Regions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Ralsalor.ProjectExplorerPane.Views
{
    public partial class ProjectExplorerView : IPaneModel
    {
        /// <summary>
        /// The region context carries the opened projects; anything that is not an
        /// ObservableCollection of IProject arrives as null.
        /// </summary>
        public ProjectExplorerView(IProjectExplorerViewModel viewModel)
        {
            ViewModel = viewModel;
            InitializeComponent();

            // Runs on every change of the region context value, so the view model always holds the
            // latest project set.
            RegionContext.GetObservableContext(this).PropertyChanged += (sender, args) =>
                viewModel.OpenedProject = ((ObservableObject<object>) sender).Value as ObservableCollection<IProject>;
        }

        public IProjectExplorerViewModel ViewModel
        {
            // The view model lives in DataContext, so bindings and this property always point at
            // the same object.
            get => (IProjectExplorerViewModel) DataContext;
            set => DataContext = value;
        }

        public event EventHandler IsActiveChanged;

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();
            OnIsActiveChanged(EventArgs.Empty);
        }

        protected virtual void OnIsActiveChanged(EventArgs e)
        {
            IsActiveChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The plain tree view cannot cancel a selection, so the view model's preview check runs
        /// first and an item it refuses is not passed on. A null item (tree rebuilt or node
        /// removed) leaves the view model's selection as the view model set it.
        /// </summary>
        private void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
                return;

            if (ViewModel is ProjectExplorerViewModel projectExplorerViewModel)
            {
                var args = new SelectionChangedEventArgs(Selector.SelectionChangedEvent, new[] { e.OldValue }, new[] { e.NewValue });
                projectExplorerViewModel.OnPreviewSelectionChanged(sender, args);
                if (args.Handled)
                    return;
            }

            ViewModel.SelectedItem = e.NewValue;
        }

        private void OnNameEditorVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBox)sender;
            if (textBox.IsVisible)
                textBox.Dispatcher.BeginInvoke(new Action(() => { textBox.Focus(); textBox.SelectAll(); }), DispatcherPriority.Input);
        }

        /// <summary>
        /// Ends a rename on Enter or when the name box loses focus, and hands the node to the view
        /// model, which saves what the node returns from ObjectForSave.
        /// </summary>
        private void OnNameEditEnded(object sender, RoutedEventArgs e)
        {
            if (e is KeyEventArgs keyEventArgs && keyEventArgs.Key != Key.Enter)
                return;

            var node = ((FrameworkElement)sender).DataContext as TreeNodeBase;
            if (node == null || !node.IsEditing)
                return;

            node.IsEditing = false;
            (ViewModel as ProjectExplorerViewModel)?.OnEdited(sender, new RadTreeViewItemEditedEventArgs(node, null, null, sender));
        }

        /// <summary>
        /// Docked on the right side.
        /// </summary>
        public DockState Position => DockState.DockedRight;
    }
}
