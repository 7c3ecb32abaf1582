/*
 * Adapts the grid-based navigator connector for the Falcon engraver, answering the layout and UI
 * questions the base class exposes. It supports only the Falcon printer code, always allows
 * orientation changes, hides mirror and front/back side info and reports zero as the default auto
 * size. The default document template comes from the first injected template builder that supports
 * the media, which is looked up by id in the media repository. Switching printers counts as a
 * partial change only when both printers are Falcon.
 */
using System.Linq;
using System.Windows;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.ViewModel;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Models;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.EngravingDevices.Navigator
{
    public class FalconNavigatorConnector : GridReliantNavigatorConnector
    {
        private readonly IMediaRepository m_MediaRepository;
        /// <summary>
        /// Tried in array order; the first builder that supports the media wins.
        /// </summary>
        private readonly ITemplateBuilder[] m_Builders;

        public FalconNavigatorConnector(
            ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory,
            IMarkerComponentsPositionCalculator componentsPositionCalculator,
            IMediaRepository mediaRepository,
            IMarkerLayoutSizeService markerLayoutSizeService,
            ITemplateBuilder[] templateBuilders, 
            IComponentDataSourceService componentDataSourceService)
            : base(sequenceSelectorMarkerFactory,
                  componentsPositionCalculator,
                  markerLayoutSizeService,
                  componentDataSourceService)
        {
            m_MediaRepository = mediaRepository;
            m_Builders = templateBuilders;
        }

        /// <summary>
        /// Shared zero margin set on every marker preview.
        /// </summary>
        private static readonly Thickness s_DefaultLabelMargin = new Thickness(0);

        public override bool CanChangeOrientation(int printerId, IMediaDimension dimension)
        {
            return true;
        }

        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Falcon;
        }

        #region UI Extentions

        public override void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel)
        {
            markerViewModel.PreviewBorderThickness = 1;
            // Only an orientation whose integer value is 270 rotates the preview; any other value,
            // such as 90, gives 0.
            markerViewModel.PreviewRotateAngle =
                (int)markerViewModel.MarkerOrientation == 270 ? 270 : 0;
            markerViewModel.PreviewLabelMargin = s_DefaultLabelMargin;
        }

        public override bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return false;
        }

        public override bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return false;
        }

        #endregion UI Extentions

        public override string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont)
        {
            IMedia media = m_MediaRepository.GetById(mediaId);

            // Returns null when no builder supports the media, through FirstOrDefault and the
            // null-conditional call. The builder always receives false as its last argument,
            // whatever autoSizeFont holds.
            return m_Builders.FirstOrDefault(e => e.IsSupported(media))?.BuildTemplate(media, deviceId, layoutGrid, false);
        }

        public override decimal CalculateDefaultAutoSizeFor(int deviceId, System.Collections.Generic.IList<IMarkerViewModel> autoMarkerViewModels)
        {
            // Always zero, whatever markers are passed.
            return decimal.Zero;
        }

        public override PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter)
        {
            // Both printers must be Falcon for a partial change, so a switch from Falcon to
            // another printer, or the reverse, yields NoChange.
            return IsSupported(targetPrinter) && IsSupported(sourcePrinter)
                ? PrinterChangeModes.PartialChange
                : PrinterChangeModes.NoChange;
        }

        public override INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media)
        {
            // Builds a new settings view model on each call, constructed with false whatever the
            // printer or media.
            return new GridReliantDocumentTemplateSelectorViewModel(false);
        }

        /// <summary>
        /// Does nothing after an auto-size update for this printer.
        /// </summary>
        public override void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings)
        {
        }
    }
}
