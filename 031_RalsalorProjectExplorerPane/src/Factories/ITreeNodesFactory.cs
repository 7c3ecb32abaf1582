/*
 * Declares a factory for tree-node view models, one for a project and one for a marking document
 * paired with its media.
 */
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.ProjectExplorerPane.ViewModels;

namespace Ralsalor.ProjectExplorerPane.Factories
{
    public interface ITreeNodesFactory
    {
        IProjectNodeViewModel CreateProjectNodeViewModel(IProject project);

        IMarkingDocumentNodeViewModel CreateMarkingDocumentNodeViewModel(IMarkingDocument markingDocument, IMedia media);
    }
}
