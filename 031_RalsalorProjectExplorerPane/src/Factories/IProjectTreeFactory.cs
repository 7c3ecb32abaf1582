/*
 * Declares a factory contract that turns a list of projects into an observable collection of
 * project nodes.
 */
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ralsalor.ProjectExplorerPane.Factories
{
    public interface IProjectTreeFactory
    {
        ObservableCollection<IProjectNodeViewModel> CreateForAll(IList<IProject> projects);
    }
}
