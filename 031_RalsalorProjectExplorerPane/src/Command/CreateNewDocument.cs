/*
 * Turns a NewDocumentRequest into a new marking document that has one default marker and a
 * creation log entry. The document then goes either into a freshly created in-memory project or
 * into the project already shown in the explorer tree. Execute checks the request, builds the
 * entity through CreateMarkingDocument, and picks the path from CreateNewProject. Success is
 * reported both by the returned bool and by a published event: ProjectOpenedEvent for a new
 * project, MarkingDocumentAddedEvent otherwise. If creating the project throws an I/O or access
 * exception, ShowMessage publishes a ProjectOpenedEvent and shows an OK-only warning dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Resources;
using Ralsalor.Business.Service;
using Ralsalor.Business.Wrappers;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.Properties;
using Ralsalor.ProjectExplorerPane.ViewModels;

namespace Ralsalor.ProjectExplorerPane.Command
{
    [CLSCompliant(false)]
    public class CreateNewDocument : ICreateNewDocument
    {
        private readonly IProjectExplorerViewModel projectExplorerViewModel;
        private readonly IEnvironmentWrapper environmentWrapper;
        private readonly IEventAggregator eventAggregator;
        private readonly IProjectDatabaseFacade projectDatabaseFacade;
        private readonly INavigatorManagementService navigatorManagementService;
        private readonly IInteractionViewModel interaction;

        public CreateNewDocument(IEnvironmentWrapper environmentWrapper,
            IProjectExplorerViewModel projectExplorerViewModel,
            IEventAggregator eventAggregator,
            IProjectDatabaseFacade projectDatabaseFacade,
            INavigatorManagementService navigatorManagementService,
            IInteractionViewModel interactionViewModel)
        {
            this.environmentWrapper = environmentWrapper;
            this.projectExplorerViewModel = projectExplorerViewModel;
            this.eventAggregator = eventAggregator;
            this.projectDatabaseFacade = projectDatabaseFacade;
            this.navigatorManagementService = navigatorManagementService;
            this.interaction = interactionViewModel;
        }

        /// <summary>
        /// Returns false before building anything when the name is blank or whitespace, or when the
        /// printer or media id is missing; otherwise the printer and media ids are unwrapped with
        /// .Value.
        /// </summary>
        public async Task<bool> Execute(NewDocumentRequest documentRequest)
        {
            if (String.IsNullOrWhiteSpace(documentRequest.DocumentName)
                || documentRequest.PrinterId == null
                || documentRequest.MediaId == null)
            {
                return false;
            }

            // CreateMarkingDocument links the document to the project at the top of the explorer
            // tree, if there is one; the new-project branch below replaces that Project reference.
            var markingDocument = CreateMarkingDocument(documentRequest.DocumentName,
                documentRequest.PrinterId.Value, documentRequest.MediaId.Value,
                documentRequest.DocumentTemplate);

            if (documentRequest.CreateNewProject)
            {
                // The new project takes its name from the label template resource rather than from
                // the request.
                var newProject = new Project { Name = LabelTemplates.SolutionNameTemplate };

                markingDocument.Project = newProject;
                newProject.Documents.Add(markingDocument);

                // A fresh GUID string identifies the in-memory connection, so each created project
                // gets its own connection data.
                var guid = Guid.NewGuid();
                InMemoryConnectionData inMemoryConnectionData = new InMemoryConnectionData(guid.ToString());
                
                try
                {
                    await projectDatabaseFacade.CreateNewProject(inMemoryConnectionData, newProject);
                    // Published only after CreateNewProject completes without throwing, so
                    // subscribers receive this connection only for a project that was created.
                    this.eventAggregator.GetEvent<ProjectOpenedEvent>().Publish(inMemoryConnectionData);
                }
                catch (IOException)
                {
                    // An IOException is reported as a broken solution file and an
                    // UnauthorizedAccessException as a solution that cannot be opened; both return
                    // false, and any other exception type propagates to the caller.
                    ShowMessage(Resources.BrokenSolutionFilePopupTitle, Resources.BrokenSolutionFilePopupContent);
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    ShowMessage(Resources.UnableToOpenSolutionPopupTitle, Resources.UnableToOpenSolutionPopupContent);
                    return false;
                }
                
                return true;
            }


            // For an existing project, quiet-save mode saves the document together with its
            // Project through SaveDataAsync, otherwise only the marker set is saved; a false
            // result from either returns false and skips the added event.
            if (projectDatabaseFacade.IsQuietSave())
            {
                if (!await projectDatabaseFacade.SaveDataAsync(markingDocument, markingDocument.Project))
                {
                    return false;
                }
            }
            else
            {
                if (!await projectDatabaseFacade.SaveMarkerSetAsync(markingDocument))
                {
                    return false;
                }
            }

            // Reached only after a successful save, so listeners see only documents that were
            // stored.
            eventAggregator.GetEvent<MarkingDocumentAddedEvent>().Publish(markingDocument);

            return true;
        }

        private MarkingDocument CreateMarkingDocument(string documentName, int printerId, int mediaId, string documentTemplate)
        {
            // Takes the project of the first root node; with an empty tree the solution is null
            // and the document has no Project until the caller assigns one.
            var solution = projectExplorerViewModel.ProjectTreeView.FirstOrDefault()?.Project;
            
            // New documents use autonomous marking mode, the request's template text as marker
            // template content, default settings for the printer and media pair, and model version
            // V280.
            var markingDocument = new MarkingDocument
            {
                DeviceId = printerId,
                MediaId = mediaId,
                Name = documentName,
                MarkingModeId = (int)MarkingModes.Autonomous,
                MarkerTemplate = new MarkerTemplate { Content = documentTemplate },
                DocumentSettings = navigatorManagementService.DefaultDocumentSettings(printerId, mediaId),
                Project = solution,
                Version = ModelVersions.V280
            };
            
            if (solution != null)
            {
                solution.Documents.Add(markingDocument);
            }

            // Every new document starts with one marker: one copy, ordering number 1, length 8.0
            // mm.
            markingDocument.Markers.Add(new Marker
            {
                MarkingDocument = markingDocument,
                NumberOfCopies = 1,
                OrderingNumber = 1,
                LengthInMillimeters = 8.0m
            });

            // The creation log uses the local time and the machine and user names from the
            // environment wrapper.
            markingDocument.Logs.Add(new MarkingDocumentLog
            {
                MachineName = this.environmentWrapper.MachineName,
                Description = LogAction.Created,
                Document = markingDocument,
                CreationDate = DateTime.Now,
                UserName = this.environmentWrapper.UserName
            });
             
             return markingDocument;
        }

        private void ShowMessage(string title, string content)
        {
            // The null-conditional operator skips the publish if GetEvent returns null; the event
            // carries SQLite connection data and is sent before the dialog opens.
            this.eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(new SqliteConnectionData(string.Empty));
            // OK-only dialog with an exclamation icon; the result of ShowConfirmationDialog is not
            // used.
            var dialogData = new CancelableConfirmation() { Title = title, Buttons = MessageBoxButton.OK, Icon = MessageBoxImage.Exclamation, Content = content };
            this.interaction.ShowConfirmationDialog(dialogData);
        }
    }
}
