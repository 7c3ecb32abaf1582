/*
 * Turns a list of markers into PDF files in the Epson hot folder, one file per page of the media.
 * CreateAndSendDocument first checks that the hot folder exists. It then expands each marker into
 * one entry per copy, builds a view model for each entry, and groups the view models into
 * page-sized chunks named after the marking document. The whole job is refused if any target file
 * name already exists. Otherwise each chunk is rendered to a PdfDocument and written in order, and
 * the first failed write ends the call with false.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using System.Collections.Generic;
    using System.Linq;
    using Domain.Entities;
    using Core.ViewModels;
    using Models;
    using Spooling.Models;
    using Ralsalor.Domain.Entities.AppSettings;
    using PMDomainEntities = Domain.Entities;
    using Core;
    using Core.Printing;
    using Rendering.PdfSharpCore.Extensions;
    using Spooling.Services;
    using Printing.Servers;
    using GridReliant.Services;

    #endregion

    public class EpsonDocumentService : IEpsonDocumentService
    {
        #region private members

        private readonly IEpsonMarkersPrintDocumentRenderer epsonMarkersPrintDocumentRenderer;
        private readonly Printing.Services.IPrintManagementService printManagementService;
        private readonly IEpsonHotFolderService epsonHotFolderService;
        private readonly Core.Interaction.IInteractionViewModel interactionViewModel;

        #endregion

        #region constructors

        public EpsonDocumentService(
            IEpsonMarkersPrintDocumentRenderer epsonMarkersPrintDocumentRenderer,
            Printing.Services.IPrintManagementService printManagementService,
            IEpsonHotFolderService epsonHotFolderService,
            Core.Interaction.IInteractionViewModel interactionViewModel)
        {
            this.epsonMarkersPrintDocumentRenderer = epsonMarkersPrintDocumentRenderer;
            this.printManagementService = printManagementService;
            this.epsonHotFolderService = epsonHotFolderService;
            this.interactionViewModel = interactionViewModel;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns true only when every page file was written; each false path has already shown
        /// its own warning, here or in the hot folder service.
        /// </summary>
        public bool CreateAndSendDocument(IList<IMarker> markers, IMedia media, IPrintDocumentTask task)
        {
            if (!this.epsonHotFolderService.Validate())
            {
                return false;
            }

            // The direct cast throws when the media's dimension is not a matrix strip.
            var mediaDimension = (IMatrixStripMediaDimension)media.MediaDimension;

            var settings = (ISpoolerPrintSettings)task.Request.Settings;
            // Page capacity is the product of the three counts: 2 columns, 5 rows and 3 row
            // sectors give 30 markers per page, so 70 marker copies become files Name_1, Name_2
            // and Name_3 holding 30, 30 and 10.
            var numberOfMarkersPerPage = mediaDimension.Columns * mediaDimension.Rows * mediaDimension.RowSectorsCount;

            // once per print file name => IList<IMarkerViewModel>
            var documents = markers
                .SelectMany(m => Enumerable.Repeat(m, m.NumberOfCopies))
                .ToList()
                .Select(m =>
                    this.printManagementService.CreateViewModelFor(m, settings.DocumentTemplate, media,
                        settings.MarkerListWithSettings, ((IPrintSettings)settings).PrinterSettings))
                .ChunkBy(numberOfMarkersPerPage)
                .Select((chunk, page) => new
                    {
                        FileName =
                            string.Format("{0}_{1}", task.Request.MarkingDocument.Name, page + 1),
                        Markers = chunk
                    })
                .ToList();

            // check collision
            foreach (var document in documents)
            {
                // All names are checked before anything is written, so a collision on any page
                // leaves the folder untouched.
                if (!this.epsonHotFolderService.ContainsFile(document.FileName))
                {
                    continue;
                }

                // Only the first colliding file name is reported.
                this.interactionViewModel.ShowWarningDialog(Core.Properties.Resources.Error,
                    string.Format(Printing.Spooling.Properties.Resources.EpsonFolderBusyErrorFormat,
                        document.FileName));
                return false;
            }

            // One settings object is shared by the rendering of every page.
            var printMediaSettings = new PrintMediaSettings(0, new Margin(0, 0),
                ((IPrintSettings)settings).PrinterSettings);
            foreach (var document in documents)
            {
                using (var pdfDocument =
                    this.epsonMarkersPrintDocumentRenderer.CreateDocumentFor(document.Markers, media,
                        printMediaSettings))
                {
                    if (this.epsonHotFolderService.WriteFile(document.FileName, pdfDocument))
                    {
                        continue;
                    }

                    // Pages written before the failed one stay in the hot folder.
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
