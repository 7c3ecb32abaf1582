/*
 * Checks the requests the new-document page with a media selector sends when a document is
 * created: which medium and printer, which layout template, and whether a new project must be
 * made. ProjectOpenedEvent carrying an empty path leaves the page creating a new project, and a
 * real path makes the next document join the open project. Fakes record the requests, report
 * medium 6 as a favourite and supply a two-row, one-column layout whose template text names the
 * grid and the medium.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.ViewModels.NewDocument;
using Xunit;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using TextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Concrete.TextBoxSettings;

namespace Ralsalor.Tests.P028
{
    public class NewDocumentTests
    {
        [Fact]
        public void NewDocumentForAPrinterAndMedium_AsksForANewProject_UntilAProjectIsOpen()
        {
            var events = new EventAggregator();
            var documents = new Documents();
            // The navigator supplies layout and template, and Favorites reports medium 6 as
            // starred.
            var option = new NewDocumentWithMediaSelectorViewModel(documents, events, new Navigator(), new Favorites(), new IMediaDimensionDescriptionBuilder[0]);
            // Medium 5 is offered for one printer, medium 6 for two.
            option.Initialize(new List<IMedia> { Catalog.Medium(5, "M5", 1, 1, PrintersCodes.T1000), Catalog.Medium(6, "M6", 2, 1, PrintersCodes.T1000, PrintersCodes.T2000) });
            // The start opens an empty project when there is no last one.
            events.GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData(string.Empty));
            // Nothing has been chosen yet, so the create command cannot run.
            Assert.False(option.CreateNewDocumentCommand.CanExecute());

            // A medium for one printer picks that printer, and the printer's layout is used.
            option.SelectedMedia = option.AllMediaList.Single(e => e.Media.Id == 5);
            Assert.Equal(PrintersCodes.T1000, option.SelectedDeviceId);
            option.CreateNewDocumentCommand.Execute();

            var request = documents.Requests.Single();
            // "layout 2x1 for 5" comes from the navigator's plain branch, using Rows 2 and Cols 1
            // from Layout and medium id 5, so the page asked for the template without auto-size
            // font. CreateNewProject is true because the opened project's path was empty.
            Assert.Equal(new object[] { option.DocumentName, 5, PrintersCodes.T1000, true, "layout 2x1 for 5" },
                new object[] { request.DocumentName, request.MediaId, request.PrinterId, request.CreateNewProject, request.DocumentTemplate });

            // With a project open the document joins it; a medium for two printers keeps the choice.
            events.GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData("open.pmark"));
            option.SelectedMedia = option.AllMediaList.Single(e => e.Media.Id == 6);
            // Medium 6 fits two printers, so the page does not pick one and the test sets T2000.
            option.SelectedDeviceId = PrintersCodes.T2000;
            option.CreateNewDocumentCommand.Execute();
            // The second request joins the open project, so CreateNewProject is false.
            Assert.Equal((6, PrintersCodes.T2000, false), (documents.Requests[1].MediaId, documents.Requests[1].PrinterId, documents.Requests[1].CreateNewProject));
        }

        /// <summary>
        /// Records each request the moment it is called and returns a finished task, so the request
        /// is in the list once Execute returns.
        /// </summary>
        private sealed class Documents : ICreateDocumentService
        {
            public readonly List<NewDocumentRequest> Requests = new List<NewDocumentRequest>();
            public Task CreateNewDocument(NewDocumentRequest newDocumentRequest) { Requests.Add(newDocumentRequest); return Task.CompletedTask; }
            public DelegateCommand OpenBackstageCommand => null;
            public DelegateCommand RemoveDocumentCommand => null;
            public DelegateCommand DuplicateDocumentCommand => null;
        }

        /// <summary>
        /// Reports medium 6 as a favourite; Save throws, so storing a favourite here fails the
        /// test.
        /// </summary>
        private sealed class Favorites : IFavoriteProfileSettingsManager
        {
            public void Save(int mediaId, bool isFavorite) => throw new NotSupportedException();
            public IEnumerable<int> GetFavoriteProfiles() => new[] { 6 };
        }

        /// <summary>
        /// A fixed grid of two rows and one column with no back grid; its sizes are what the
        /// template string in the first request reflects.
        /// </summary>
        private sealed class Layout : INewDocumentBackstageDataTemplate
        {
            public string DataTemplateName => null;
            public int Rows => 2;
            public int Cols => 1;
            public int BackRows => 0;
            public int BackColumns => 0;
            public bool DuplicateFrontSide => true;
        }

        /// <summary>
        /// The printers' layouts: two rows by one column for every printer; the template names the
        /// layout and the medium. For the spreadsheet import: one front text box per line.
        /// </summary>
        internal sealed class Navigator : INavigatorManagementService
        {
            /// <summary>
            /// Used only by the auto-size branch of DefaultDocumentTemplate.
            /// </summary>
            private readonly ISerializer _serializer = new Serializer(new SerializationMappings());
            public INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media) => new Layout();
            /// <summary>
            /// Every printer is single-sided here.
            /// </summary>
            public bool IsDoubleSidePrinter(int printerId) => false;

            /// <summary>
            /// With auto-size font on, the template is serialized settings with one front text box
            /// per grid row, so a 2x1 grid gives text boxes on rows 0 and 1.
            /// </summary>
            public string DefaultDocumentTemplate(int printerId, int mediaId, LayoutGridModel layoutGrid, bool autoSizeFont)
            {
                if (!autoSizeFont)
                {
                    return $"layout {layoutGrid.Rows}x{layoutGrid.Columns} for {mediaId}";
                }

                // Each text box gets a fresh Guid, so two calls with the same grid give different
                // strings.
                return _serializer.Serialize<IList<IComponentSettings>>(Enumerable.Range(0, layoutGrid.Rows)
                    .Select(row => (IComponentSettings) new TextBoxSettings { Id = Guid.NewGuid(), Row = row, Area = MarkerArea.Front }).ToList());
            }

            /// <summary>
            /// The remaining members throw, so any navigator call other than the layout,
            /// double-side and template lookups fails the test.
            /// </summary>
            public void PreRefresh(int printerId, IComponentViewModel component) => throw new NotSupportedException();
            public bool CanSaveOnPrinter(int printerId) => throw new NotSupportedException();
            public int MaxMarkersCountPrinterLimit(int printerId) => throw new NotSupportedException();
            public bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings) => throw new NotSupportedException();
            public bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings) => throw new NotSupportedException();
            public IList<IEditableGridComponentViewModel> OrderForMoveFocus(int printerId, IList<IComponentViewModel> componentsViewModel) => throw new NotSupportedException();
            public bool IsHidden(int printerId, IGridComponentSettings settings) => throw new NotSupportedException();
            public ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(int printerId, IMarkerViewModel markerViewModel, int markerHeight) => throw new NotSupportedException();
            public void UpdateMarkerViewModelForMedia(int printerId, IMarkerViewModel markerViewModel) => throw new NotSupportedException();
            public void OnMediaSizeChanged(int printerId, IMarkerViewModel markerViewModel) => throw new NotSupportedException();
            public void UpdateSequenceColumnsCoordinates(int printerId, IMarkerController markerController, ISequenceSelectorMarkerViewModel selectorMarkerViewModel, int area, decimal allAutoSize) => throw new NotSupportedException();
            public Ralsalor.Domain.Entities.IDocumentSettings DefaultDocumentSettings(int printerId, int mediaId) => throw new NotSupportedException();
            public PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter) => throw new NotSupportedException();
            public bool MultilineTextSupported(int printerId) => throw new NotSupportedException();
            public void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings) => throw new NotSupportedException();
            public decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels) => throw new NotSupportedException();
            public string GetTextBoxComponentDataTemplate(int printerId) => throw new NotSupportedException();
            public string GetFrameComponentDataTemplate(int printerId) => throw new NotSupportedException();
            public int GetWidth(int printerId, IMediaDimension dimension, MarkerOrientation orientation) => throw new NotSupportedException();
            public int GetHeight(int printerId, IMediaDimension dimension, MarkerOrientation orientation) => throw new NotSupportedException();
            public bool CanChangeOrientation(int printerId, IMediaDimension dimension) => throw new NotSupportedException();
            public bool CanChangeRenderingOptions(int printerId) => throw new NotSupportedException();
        }
    }
}
