/*
 * Declares the view-model contract for the project explorer pane: filter and share commands,
 * filter text, opened projects, the project-node tree, the current selection, and a project info
 * panel with its visibility.
 */
using Prism.Commands;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public interface IProjectExplorerViewModel : IActivablePaneViewModel
    {
        DelegateCommand FilterDocumentsCommand { get; }

        DelegateCommand ClearFilterCommand { get; }

        DelegateCommand ShareFileCommand { get; }
        
        String FilterText { get; set; }

        ObservableCollection<IProject> OpenedProject { get; set; }

        /// <summary>
        /// Typed as Object, so any kind of node in the tree can be the selection.
        /// </summary>
        Object SelectedItem { get; set; }

        Visibility ProjectInfoVisibility { get; }

        IMarkingDocumentNodeViewModel ProjectInfo { get; }

        ObservableCollection<IProjectNodeViewModel> ProjectTreeView { get; }

        IProjectNodeViewModel CurrentProject { get; set; }

        Boolean IsOwnedCloudProjectSelected { get; set; }
    }
}
