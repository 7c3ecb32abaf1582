/*
 * Tree node for a project, holding its device nodes; it is always enabled, takes its name from the
 * project and writes a renamed value back into it on save.
 */
using System.Collections.ObjectModel;
using Ralsalor.Business.ViewModel;
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;
using Prism.Events;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    /// <summary>
    /// Project node view model
    /// </summary>
    public class ProjectNodeViewModel : TreeNodeBase, IProjectNodeViewModel, ITreeNode<DeviceNodeViewModel>
    {
        private string _name;
        private readonly IProject _project;
        private ObservableCollection<DeviceNodeViewModel> _children;

        public IProject Project => _project;
        private bool _isEditable = true;

        public ProjectNodeViewModel(IProject project, IEventAggregator eventAggregator)
        {
            _project = project;
            Name = project.Name;
            IsEnabled = true;
            // Follows ReadOnlySolutionEvent: a true payload blocks editing until a false one
            // arrives.
            eventAggregator.GetEvent<Business.Events.ReadOnlySolutionEvent>()?.Subscribe(e => _isEditable = !e);
            // Starts empty; this class adds no device nodes.
            Children = new ObservableCollection<DeviceNodeViewModel>();
        }

        /// <summary>
        /// Project name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name)
                    return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// List of devices
        /// </summary>
        public ObservableCollection<DeviceNodeViewModel> Children
        {
            get { return _children; }
            // Replacing the collection raises no notification, so bound views keep showing the old
            // one.
            set { _children = value; }
        }        

        /// <summary>
        /// Writes the edited name into the project and returns that same project instance.
        /// </summary>
        public override object ObjectForSave()
        {
            var project = Project;
            Project.Name = Name;
            return project;
        }

        /// <summary>
        /// Unlike document nodes, only the read-only state matters here.
        /// </summary>
        protected override bool CanEdit => _isEditable;
    }
}
