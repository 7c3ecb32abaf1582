using System;
using System.Collections.ObjectModel;
using Ralsalor.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.ViewModels;
using Prism;
using Prism.Common;
using Prism.Regions;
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
        /// Docked on the right side.
        /// </summary>
        public DockState Position => DockState.DockedRight;
    }
}
