/*
 * Supplies Zebra-specific answers to the grid-reliant navigator. It limits support and orientation
 * changes to the Zebra printer code, builds default templates through the template builder that
 * matches the media, and sets preview rotation, margin and border for a marker through the media
 * command service that matches its media dimension. Mirror and front/back side info are always
 * hidden, and the default auto size is always zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.ViewModel;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService;
using MarkerOrientation = Ralsalor.Core.MarkerComponents.MarkerOrientation;

namespace Ralsalor.Printing.ZebraSeriesDevices.Navigator {
	public class ZebraDeviceNavigatorConnector : GridReliantNavigatorConnector {
		private readonly IMediaRepository _mediaRepository;
		private readonly IZebraMediaCommandService[] _zebraMediaCommandServices;
		private readonly ITemplateBuilder[] _templateBuilders;
		public ZebraDeviceNavigatorConnector(
			ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory,
			IMarkerComponentsPositionCalculator componentsPositionCalculator,
			IMediaRepository mediaRepository,
			ITemplateBuilder[] templateBuilders,
			IZebraMediaCommandService[] zebraMediaCommandServices,
			IMarkerLayoutSizeService markerLayoutSizeService,
			IComponentDataSourceService componentDataSourceService)
			: base(sequenceSelectorMarkerFactory, componentsPositionCalculator, markerLayoutSizeService, componentDataSourceService) {
			_mediaRepository = mediaRepository;
			_templateBuilders = templateBuilders;
			_zebraMediaCommandServices = zebraMediaCommandServices;
		}

		/// <summary>
		/// Orientation can change only on a Zebra printer, only for non-continuous media, and only
		/// when the dimension is neither a forced-layout nor a cm dimension. dimension and its
		/// MediaType are dereferenced without null checks.
		/// </summary>
		public override bool CanChangeOrientation(int printerId, IMediaDimension dimension) {
			return printerId == PrintersCodes.Zebra
				&& !dimension.MediaType.IsContinous
				&& !(dimension is IForcedLayoutMediaDimension)
				&& !(dimension is ICmMediaDimension);
		}

		public override bool IsSupported(int printerId) {
			return printerId == PrintersCodes.Zebra;
		}

		public override bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings) {
			return false;
		}

		public override bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings) {
			return false;
		}

		public override decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels) {
			return 0m;
		}

		/// <summary>
		/// Moving between two Zebra printers ignores markers without a label template; if either
		/// printer is not Zebra, no change mode is allowed.
		/// </summary>
		public override PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter) {
			return IsSupported(targetPrinter) && IsSupported(sourcePrinter) ? PrinterChangeModes.IgnoreMarkersWithoutLabelTemplate : PrinterChangeModes.None;
		}

		/// <summary>
		/// Single throws unless exactly one builder supports the media, so builders must not
		/// overlap. The front rows and columns are passed twice, so the grid's back rows, back
		/// columns and double side, and autoSizeFont, have no effect here.
		/// </summary>
		public override string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont) {
			var media = _mediaRepository.GetById(mediaId);
			var frontGrid = new LayoutGridModel(layoutGrid.Rows, layoutGrid.Columns, layoutGrid.Rows, layoutGrid.Columns, false);
			return _templateBuilders.Single(x => x.IsSupported(media)).BuildTemplate(media, deviceId, frontGrid, false);
		}

		public override void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel) {
			var markerViewModelMediaDimension = markerViewModel.Media?.MediaDimension;
			var markerViewModelMediaType = markerViewModelMediaDimension?.MediaType;
			// This returns without changes when the marker has no media, dimension or media type.
			if (markerViewModelMediaType == null) {
				return;
			}
			// Continuous media is previewed without a border, and other media with a 1-unit
			// border.
			markerViewModel.PreviewBorderThickness = markerViewModelMediaType.IsContinous ? 0 : 1;

			// The first matching service wins, so the array order matters if more than one service
			// supports a dimension. If none matches, the media type code is reported in the
			// exception.
			var commandService = _zebraMediaCommandServices.FirstOrDefault(x => x.IsSupported(markerViewModelMediaDimension));
			if (commandService == null) {
				throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, Resources.UnsupportedTemplateMediaTypeNotSupported, markerViewModelMediaType.Code));
			}

			// Portrait markers are turned a further -90 degrees. For example, a service angle of
			// 90 gives 0 for portrait and 90 for landscape.
			int markerRotation = markerViewModel.MarkerOrientation == MarkerOrientation.Portrait ? -90 : 0;
			markerViewModel.PreviewRotateAngle = commandService.GetPreviewRotateAngle(markerViewModelMediaDimension) + markerRotation;
			// The margin depends on the marker's scale, so it has to be recomputed when the scale
			// changes.
			markerViewModel.PreviewLabelMargin = commandService.GetPreviewLabelMargin(markerViewModelMediaDimension, markerViewModel.Scale);
		}

		public override void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings) {
			//do nothing
		}

		public override INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media) {
			// PFL dimensions get no template settings, and the caller receives null. Other media,
			// including a null media, get the grid selector.
			if (media?.MediaDimension is IPflMediaDimension) {
				return null;
			}

			return new GridReliantDocumentTemplateSelectorViewModel(false);
		}
	}
}
