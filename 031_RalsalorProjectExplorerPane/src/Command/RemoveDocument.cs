/*
 * Removes a marking document from its project once the user confirms, deleting it from the project
 * data and the database and then dropping its node from the explorer tree. The caller passes the
 * document to SetCommandParameters before calling Execute. Execute only opens the dialog; on
 * confirmation the task wrapper runs the data removal in the background and then the tree update
 * on the GUI thread. The background step stores the matching device and document nodes in fields
 * that the GUI step reads, so the two must run in that order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Ralsalor.Business.Command;
using Ralsalor.Business.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.Properties;
using Ralsalor.ProjectExplorerPane.ViewModels;

namespace Ralsalor.ProjectExplorerPane.Command
{
    [CLSCompliant(false)]
    public class RemoveDocument : IRemoveDocument
    {
        #region Private Fields

        private readonly IProjectExplorerViewModel projectExplorerViewModel;
        private readonly IProjectDatabaseFacade projectDatabaseFacade;
        /// <summary>
        /// Set by SetCommandParameters and read only after confirmation, so it must be set before
        /// the user confirms.
        /// </summary>
        private IMarkingDocument markingDocument;
        private readonly ITaskFactoryWrapper taskFactoryWrapper;
        private readonly IInteractionViewModel interactionViewModel;
        /// <summary>
        /// Filled by RemoveDocumentFromProject and consumed by RemoveNodeFromTree on the GUI
        /// thread.
        /// </summary>
        private DeviceNodeViewModel deviceNode;
        private IMarkingDocumentNodeViewModel markingDocumentNode;
        private ObservableCollection<DeviceNodeViewModel> deviceNodes;

        #endregion Private Fields

        #region Public Constructors

        public RemoveDocument(IProjectExplorerViewModel projectExplorerViewModel, IProjectDatabaseFacade projectDatabaseFacade, ITaskFactoryWrapper taskFactoryWrapper, IInteractionViewModel interactionViewModel)
        {
            this.interactionViewModel = interactionViewModel;
            this.projectExplorerViewModel = projectExplorerViewModel;
            this.projectDatabaseFacade = projectDatabaseFacade;
            this.taskFactoryWrapper = taskFactoryWrapper;
        }

        #endregion Public Constructors

        #region Public Methods

        public void SetCommandParameters(IMarkingDocument markingDocument)
        {
            this.markingDocument = markingDocument;
        }

        public void Execute()
        {
            CancelableConfirmation cancelableConfirmation = new CancelableConfirmation
            {
                Content = Resources.RemoveDocumentConfirmContent,
                Title = Resources.RemoveDocumentConfirmTitle,
                Buttons = MessageBoxButton.OKCancel,
                Icon = MessageBoxImage.Exclamation
            };
            interactionViewModel.ShowConfirmationDialog(cancelableConfirmation, OnConfirmationClosed);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Runs on the task wrapper's background task and waits for the delete to finish, so
        /// RemoveNodeFromTree is queued only afterwards and a delete exception reaches the task.
        /// </summary>
        private void RemoveDocumentFromProject()
        {
            // Only the first project node of the tree is searched; First throws if the tree is
            // empty.
            IProjectNodeViewModel projectNode = projectExplorerViewModel.ProjectTreeView.First();
            deviceNodes = projectNode.Children;
            // The loop does not stop at a match, so if several devices hold a node for this
            // document, the last one found is kept.
            foreach (DeviceNodeViewModel currentDeviceNode in deviceNodes)
            {
                IMarkingDocumentNodeViewModel documentNode = currentDeviceNode.Children.FirstOrDefault(IsNodeOfDocument);
                if (documentNode != null)
                {
                    markingDocumentNode = documentNode;
                    deviceNode = currentDeviceNode;
                }
            }

            markingDocument.Project.Documents.Remove(markingDocument);

            projectDatabaseFacade.DeleteMarkerSetAsync(markingDocument).GetAwaiter().GetResult();
        }

        private void RemoveNodeFromTree()
        {
            // The selection is cleared first so it does not refer to the node about to be removed.
            projectExplorerViewModel.SelectedItem = null;
            deviceNode.Children.Remove(markingDocumentNode);
            // A device left with no documents is removed as well; for example, a device holding
            // only this document disappears from the tree.
            if (deviceNode.Children.Count == 0)
            {
                deviceNodes.Remove(deviceNode);
            }
        }

        private void OnConfirmationClosed(CancelableConfirmation cancelableConfirmation)
        {
            // Cancelling leaves the project, the database and the tree unchanged.
            if (cancelableConfirmation.Confirmed)
            {
                taskFactoryWrapper.StartNewTaskWithLockedGuiAndContinueInGuiThread(RemoveDocumentFromProject, RemoveNodeFromTree, Resources.RemovingOverlayMessage);
            }
        }

        private bool IsNodeOfDocument(IMarkingDocumentNodeViewModel markingDocumentNodeViewModel)
        {
            // Both operands are interface-typed, so this is a reference comparison.
            return markingDocumentNodeViewModel.Document == markingDocument;
        }

        #endregion Private Methods
    }
}
