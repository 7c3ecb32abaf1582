using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Ralsalor.Business.Views;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.CompositePresentation.Views
{
    /// <summary>
    /// The main window: the ribbon (its tabs are the RibbonViewRegion), the docking (the
    /// DocumentsRegion), the backstage and the lock shown while long work runs.
    /// </summary>
    public partial class ShellView
    {
        private readonly ShellViewModel _viewModel;
        private bool _closeForced;

        public ShellView(IShellViewModel viewModel)
        {
            _viewModel = (ShellViewModel)viewModel;
            DataContext = viewModel;
            InitializeComponent();

            viewModel.SetForceCloseAction(() =>
            {
                _closeForced = true;
                Close();
            });

            // A tab of a contextual group is shown only while its group is active.
            Loaded += (sender, e) => RefreshTabs();
            viewModel.ContextualGroups.CollectionChanged += OnContextualGroupsChanged;
        }

        /// <summary>
        /// The window closes only after the unsaved changes are dealt with; the view model closes
        /// it then.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (_closeForced)
            {
                return;
            }

            e.Cancel = true;
            _viewModel.RequestClose();
        }

        private bool IsTabShown(object item)
        {
            return !(item is IRibbonTabViewModel tab)
                   || string.IsNullOrEmpty(tab.ContextualGroupName)
                   || _viewModel.ContextualGroups.Any(group => group.IsActive && group.Name == tab.ContextualGroupName);
        }

        private void OnContextualGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var group in e.NewItems?.OfType<INotifyPropertyChanged>() ?? Enumerable.Empty<INotifyPropertyChanged>())
            {
                group.PropertyChanged += (s, args) => RefreshTabs();
            }

            RefreshTabs();
        }

        /// <summary>
        /// Setting the filter (again) filters the tabs the region has put in anew.
        /// </summary>
        private void RefreshTabs()
        {
            Dispatcher.BeginInvoke(new Action(() => RibbonTabs.Items.Filter = IsTabShown));
        }
    }
}
