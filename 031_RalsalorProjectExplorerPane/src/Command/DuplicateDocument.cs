/*
 * Duplicates a marking document, optionally moving the copy to another device, saves it, and
 * inserts the new node into the explorer tree. Callers first pass the source document, and an
 * optional target device, through SetCommandParameters, then call Execute. Execute runs
 * DuplicateDocumentAsync as the task and AddItemToRootNode as its continuation. The two steps
 * share state through the deviceNodeWithDuplicatedDoc and duplicatedDocNode fields: the async step
 * finds or creates the device node and builds the document node, and the continuation attaches
 * both and selects the copy.
 */
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Business.Command;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.ProjectExplorerPane.Factories;
using Ralsalor.ProjectExplorerPane.Properties;
using Ralsalor.ProjectExplorerPane.ViewModels;

namespace Ralsalor.ProjectExplorerPane.Command
{
    [System.CLSCompliant(false)]
    public class DuplicateDocument : IDuplicateDocument
    {
        private readonly IProjectExplorerViewModel projectExplorerViewModel;
        private readonly IProjectDatabaseFacade projectDatabaseFacade;
        private readonly IDuplicateDocumentService duplicateDocumentService;

        /// <summary>
        /// Written by SetCommandParameters and read by Execute, so they must be set before each
        /// run; they keep their values between runs.
        /// </summary>
        private IMarkingDocument markingDocument;
        private IDevice device;
        private readonly ITaskFactoryWrapper taskProvider;

        /// <summary>
        /// Handed from DuplicateDocumentAsync to AddItemToRootNode; duplicatedDocNode stays null
        /// until a save succeeds.
        /// </summary>
        private DeviceNodeViewModel deviceNodeWithDuplicatedDoc;
        private IMarkingDocumentNodeViewModel duplicatedDocNode;
        private readonly ITreeNodesFactory treeNodesFactory;
        private readonly IMarkingDocumentTransformer[] markingDocumentTransformers;

        public DuplicateDocument(IProjectExplorerViewModel projectExplorerViewModel,
            IProjectDatabaseFacade projectDatabaseFacade,
            ITaskFactoryWrapper taskFactoryWrapper,
            IDuplicateDocumentService duplicateDocumentService,
            ITreeNodesFactory treeNodesFactory,
            IMarkingDocumentTransformer[] markingDocumentTransformers)
        {
            this.projectExplorerViewModel = projectExplorerViewModel;
            this.projectDatabaseFacade = projectDatabaseFacade;
            this.taskProvider = taskFactoryWrapper;
            this.duplicateDocumentService = duplicateDocumentService;
            this.treeNodesFactory = treeNodesFactory;
            this.markingDocumentTransformers = markingDocumentTransformers;
        }

        /// <summary>
        /// The single-argument overload passes no target device, so the copy stays on the source
        /// document's device.
        /// </summary>
        public void SetCommandParameters(IMarkingDocument markingDocument)
        {
            SetCommandParameters(markingDocument,  null);
        }

        public void SetCommandParameters(IMarkingDocument markingDocument, IDevice device)
        {
            this.markingDocument = markingDocument;
            this.device = device;
        }

        public void Execute()
        {
            // Passes DuplicateDocumentAsync as the work, AddItemToRootNode as the continuation,
            // and the duplicating overlay message.
            taskProvider.AwaitTaskWithLockedGuiAndContinueInGuiThread(DuplicateDocumentAsync, AddItemToRootNode, Resources.DuplicatingOverlayMessage);
        }

        private async Task DuplicateDocumentAsync()
        {
            // Single requires exactly one root project node, and each First requires a match,
            // otherwise InvalidOperationException; the source node is matched by reference, not by
            // id.
            var printerNodes = projectExplorerViewModel.ProjectTreeView.Single().Children;
            deviceNodeWithDuplicatedDoc =
                printerNodes.First(node => node.Id == markingDocument.DeviceId);

            var nodeToDuplicate =
                deviceNodeWithDuplicatedDoc.Children.First(node => ReferenceEquals(node.Document, markingDocument));

            var duplicatedDocument = duplicateDocumentService.DuplicateDocumentEntity(markingDocument);
            // The copy is retargeted only when a device is given and differs; e.g. source on
            // device 3, target 5: DeviceId becomes 5 and the first transformer whose
            // IsSupported(3, 5) is true rewrites the copy.
            if (device != null && device.Id != duplicatedDocument.DeviceId)
            {
                duplicatedDocument.DeviceId = device.Id;
                var transformer = markingDocumentTransformers.First(t => t.IsSupported(markingDocument.DeviceId, device.Id));
                transformer.Transform(duplicatedDocument);

                // Reuses the tree's node for the target device when one exists, otherwise creates
                // one that AddItemToRootNode later appends to the root.
                deviceNodeWithDuplicatedDoc =
                    printerNodes.FirstOrDefault(node => node.Id == duplicatedDocument.DeviceId) ?? new DeviceNodeViewModel(device);
            }

            if (!await projectDatabaseFacade.SaveMarkerSetAsync(duplicatedDocument))
            {
                return;
            }
            // The new node reuses the media object of the source document's node.
            duplicatedDocNode = treeNodesFactory.CreateMarkingDocumentNodeViewModel(duplicatedDocument, nodeToDuplicate.Media);
            
        }

        private void AddItemToRootNode()
        {
            if (duplicatedDocNode == null) return;
            var printerNodes = projectExplorerViewModel.ProjectTreeView.Single().Children;

            // A device node created for a retargeted copy is attached first, so the document node
            // has a visible parent.
            if (!printerNodes.Contains(deviceNodeWithDuplicatedDoc))
            {
                printerNodes.Add(deviceNodeWithDuplicatedDoc);
            }

            deviceNodeWithDuplicatedDoc.Children.Add(duplicatedDocNode);

            projectExplorerViewModel.SelectedItem = duplicatedDocNode;
        }

    }
}
