/*
 * Builds the explorer view-model tree from project entities: a node for each project, under it a
 * device node for each distinct DeviceId among its documents, and under that a node for each
 * document. CreateForAll loads all devices into a dictionary once per call and adds a private
 * EmptyDevice under id -1 as the fallback for unknown ids. BuildWorkspaceNode creates the device
 * and document nodes. ConvertPrintDocument fetches the media for each document, and a document
 * whose media is not found is marked not loadable but still gets a node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.ProjectExplorerPane.ViewModels;

namespace Ralsalor.ProjectExplorerPane.Factories
{
    public class ProjectTreeFactory : IProjectTreeFactory
    {
        private readonly IDeviceRepository deviceRepository;
        private readonly IMediaRepository mediaRepository;
        private readonly ITreeNodesFactory treeNodesFactory;
        private readonly IDevice emptyDevice = new EmptyDevice();

        public ProjectTreeFactory(
            IDeviceRepository deviceRepository,
            IMediaRepository mediaRepository,
            ITreeNodesFactory treeNodesFactory)
        {
            this.deviceRepository = deviceRepository;
            this.mediaRepository = mediaRepository;
            this.treeNodesFactory = treeNodesFactory;
        }

        public ObservableCollection<IProjectNodeViewModel> CreateForAll(IList<IProject> projects)
        {
            var projectTreeNodes = new ObservableCollection<IProjectNodeViewModel>();
            // Null or empty input returns an empty collection without querying the device
            // repository.
            if (projects == null || projects.Count == 0)
            {
                return projectTreeNodes;
            }
            // ToDictionary throws if the repository returns two devices with the same Id.
            var deviceCache = this.deviceRepository.GetAll().ToDictionary(e => e.Id);
            // The indexer assignment replaces any repository device that also has id -1.
            deviceCache[emptyDevice.Id] = emptyDevice;
            // Building project node, node with device printer, node with marking document
            foreach (var project in projects)
            {
                var projectNode =  treeNodesFactory.CreateProjectNodeViewModel(project);
                projectTreeNodes.Add(projectNode);
                // A project without documents still gets its node, just with no children.
                if (project.Documents == null || project.Documents.Count == 0)
                {
                    continue;
                }
                
                // GroupBy keeps first-occurrence order: documents on devices 2, 7, 2 give groups
                // (2, [d1, d3]) and (7, [d2]).
                var groupedDocumentsByPrinter = project.Documents.GroupBy(e => e.DeviceId)
                    .Select(e => new Tuple<int, IList<IMarkingDocument>>(e.Key, e.ToList()));
                BuildWorkspaceNode(groupedDocumentsByPrinter, deviceCache, projectNode);
            }
            return projectTreeNodes;
        }

        private void BuildWorkspaceNode(IEnumerable<Tuple<int, IList<IMarkingDocument>>> groupedDocumentsByPrinter, IDictionary<int, IDevice> deviceCache, IProjectNodeViewModel projectNode)
        {
            foreach (var printDocument in groupedDocumentsByPrinter)
            {
                // Ids missing from the cache fall back to -1, so every unknown device id gets its
                // own device node sharing the EmptyDevice.
                var printer = deviceCache.ContainsKey(printDocument.Item1) ? printDocument.Item1 : -1;
                var device = deviceCache[printer];
                var documents = printDocument.Item2;
                
                var printerNodeViewModel = new DeviceNodeViewModel(device);
                projectNode.Children.Add(printerNodeViewModel);

                foreach (var markingDocumentNode in documents.Select(ConvertPrintDocument))
                {
                    printerNodeViewModel.Children.Add(markingDocumentNode);
                }
            }
        }

        private IMarkingDocumentNodeViewModel ConvertPrintDocument(IMarkingDocument markingDocument)
        {
            // The media repository is queried once per document; a null result clears IsLoadable
            // on the entity itself.
            var media = mediaRepository.GetById(markingDocument.MediaId);
            if (media == null)
            {
                markingDocument.IsLoadable = false;
            }

            return treeNodesFactory.CreateMarkingDocumentNodeViewModel(markingDocument, media);
        }

        /// <summary>
        /// Placeholder device for documents whose device id is unknown: Id -1, empty code, a
        /// default marking mode and an empty media list, with ImageName left null.
        /// </summary>
        private class EmptyDevice : IDevice
        {
            public int Id { get; set; }

            public string Code { get; set; }

            public string ImageName { get; set; }

            public IMarkingMode MarkingMode { get; set; }

            public IList<IMedia> Medias { get; set; }

            public EmptyDevice()
            {
                Id = -1;
                Code = "";
                MarkingMode = new MarkingMode();
                Medias = new List<IMedia>();
            }
        }
    }
}
