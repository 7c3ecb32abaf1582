/*
 * Provides the shared grid-based behaviour behind INavigatorConnector and leaves printer-specific
 * decisions to abstract members that derived connectors implement. Layout work goes to injected
 * services: the position calculator builds cell dimensions, the size service answers width and
 * height, and the data source service decides which components are editable. Every conversion from
 * marker dots to millimetres divides by the navigator resolution captured in the constructor.
 * After a media size change, the frame margins are clamped before the derived
 * UpdateMarkerViewModelForMedia hook runs, and sequence selector columns and images are placed
 * from the same grid cells the marker uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Navigator
{
	public abstract class GridReliantNavigatorConnector : INavigatorConnector
	{
		private readonly ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory;
		private readonly IMarkerComponentsPositionCalculator componentsPositionCalculator;
		private readonly IMarkerLayoutSizeService markerLayoutSizeService;
		private readonly IComponentDataSourceService dataSourceService;
		/// <summary>
		/// Read once from Resolutions.Instance.Navigator in the constructor; its DotsPerMillimeter
		/// turns dot heights into millimetres in OnMediaSizeChanged and
		/// UpdateSequenceColumnsCoordinates.
		/// </summary>
		private readonly IResolution ApplicationResolution;

		protected GridReliantNavigatorConnector(ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory,
			IMarkerComponentsPositionCalculator componentsPositionCalculator,
			IMarkerLayoutSizeService markerLayoutSizeService,
			IComponentDataSourceService componentDataSourceService)
		{
			this.sequenceSelectorMarkerFactory = sequenceSelectorMarkerFactory;
			this.componentsPositionCalculator = componentsPositionCalculator;
			this.markerLayoutSizeService = markerLayoutSizeService;
			dataSourceService = componentDataSourceService;
			ApplicationResolution = Resolutions.Instance.Navigator;
		}

		public abstract bool CanChangeOrientation(int printerId, IMediaDimension dimension);
		public abstract bool IsSupported(int printerId);
		public bool CanSaveOnPrinter() => false;
		public abstract void UpdateMarkerViewModelForMedia(Core.ViewModels.IMarkerViewModel markerViewModel);
		public int MaxMarkersCountPrinterLimit() => 999;

		/// <summary>
		/// Keeps the visible components whose settings the data source service reports as editable,
		/// then sorts them by area, row and column. The order therefore finishes one area before
		/// the next and reads each area row by row. Any Settings that is not an
		/// IGridComponentSettings makes the casts throw InvalidCastException.
		/// </summary>
		public IList<Core.ViewModels.MarkerComponents.IEditableGridComponentViewModel> OrderForMoveFocus(IList<Core.MarkerComponents.IComponentViewModel> componentsViewModel)
		{
			return componentsViewModel.OfType<Core.ViewModels.MarkerComponents.IEditableGridComponentViewModel>()
				.Where(e => !e.IsHidden)
				.Where(e => dataSourceService.IsEditable(e.Settings))
				.OrderBy(e => ((IGridComponentSettings)e.Settings).Area)
				.ThenBy(e => ((IGridComponentSettings)e.Settings).Row)
				.ThenBy(e => ((IGridComponentSettings)e.Settings).Col)
				.ToList();
		}

		public bool IsHidden(IGridComponentSettings settings)
		{
			// A span of zero in either direction is enough, so a 1-by-0 component counts as hidden
			// just as a 0-by-0 one does.
			return settings.ColSpan == 0 || settings.RowSpan == 0;
		}

		public void OnMediaSizeChanged(Core.ViewModels.IMarkerViewModel markerViewModel)
		{
			// Single throws unless the marker holds exactly one frame settings object.
			var borderSettings = markerViewModel.GetComponentsSettings().OfType<IFrameSettings>().Single();
			var widthInMm = borderSettings.Width;
			var heightInMm = markerViewModel.Height / ApplicationResolution.DotsPerMillimeter;
			// Each margin is limited to a third of the available size, rounded to 0.1 mm; a 10 mm
			// wide frame gives a 3.3 mm limit.
			var marginLeft = Math.Round(widthInMm / 3, 1);
			var marginTop = Math.Round(heightInMm / 3, 1);

			if (widthInMm > 0)
			{
				// The smaller of the limit and the current margin is snapped to a quarter
				// millimetre. With a limit of 3.3 and a current margin of 4.0: 3.3 * 4 = 13.2,
				// which rounds to 13, giving 3.25. A zero width leaves the left margin as it is.
				borderSettings.MarginLeftInMm = Math.Round(Math.Min(marginLeft, borderSettings.MarginLeftInMm) * 4) / 4;
			}
			// The top margin is always clamped, against a third of the marker height in
			// millimetres.
			borderSettings.MarginTopInMm = Math.Round(Math.Min(marginTop, borderSettings.MarginTopInMm) * 4) / 4;

			// The hook runs after both margins are final, so it works with the clamped values.
			UpdateMarkerViewModelForMedia(markerViewModel);
			markerViewModel.Refresh(false);
		}

		public abstract void OnAutoSizeUpdated(int printerId, Core.ViewModels.IMarkerViewModel markerViewModel,
			Core.Views.IMarkerListWithSettings markerListWithSettings);

		public abstract string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont);

		public abstract decimal CalculateDefaultAutoSizeFor(int deviceId, IList<Core.ViewModels.IMarkerViewModel> autoMarkerViewModels);

		public Core.ViewModels.ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(Core.ViewModels.IMarkerViewModel markerViewModel, int markerHeight) =>
			sequenceSelectorMarkerFactory.CreateSequenceSelectorMarkerViewModel(
				markerViewModel.Width,
				markerViewModel.Height,
				markerViewModel.Background,
				markerViewModel.MediaShape,
				markerViewModel.Foreground,
				markerViewModel.MarkerOrientation);

		public void UpdateSequenceColumnsCoordinates(
			Core.Controller.IMarkerController markerController,
			Core.ViewModels.ISequenceSelectorMarkerViewModel sequenceSelectorMarkerViewModel,
			int area,
			decimal allAutoSize)
		{
			var columns = sequenceSelectorMarkerViewModel.SequenceTargetCells;
			// The grid is recomputed from the selector's own marker height, while the settings and
			// models come from the controller's marker.
			var heightInMm = sequenceSelectorMarkerViewModel.MarkerHeight / ApplicationResolution.DotsPerMillimeter;
			var markerGridDimension = componentsPositionCalculator.CalculateMarkerGridDimension(heightInMm, markerController.ViewModel.GetComponentsSettings(),
				markerController.ViewModel.GetComponentsModel(), false, allAutoSize, ApplicationResolution);
			var doubleSideGridDimension = markerGridDimension as IDoubleSideMarkerGridDimension;
			var editableSettingsList = markerController.ViewModel.GetComponentsSettings().OfType<IEditableGridComponentSettings>().ToList();
			sequenceSelectorMarkerViewModel.MarkerWidth = markerController.ViewModel.Width;
			// Columns and editable settings are paired by index, so the editable settings list
			// needs at least as many entries as there are columns, in matching order, or the
			// indexer throws.
			for (var i = 0; i < columns.Count; i++)
			{
				var editableGridComponentSettings = editableSettingsList[i];
				var currentGridDimension = markerGridDimension;
				// Back-area components are measured on the back side's grid only when the computed
				// dimension is double-sided; otherwise every component uses the single grid.
				if (editableGridComponentSettings.Area == Core.MarkerComponents.MarkerArea.Back && doubleSideGridDimension != null)
				{
					currentGridDimension = doubleSideGridDimension.BackSide;
				}
				var cellDimension = currentGridDimension.CellsDimension[editableGridComponentSettings.Row][editableGridComponentSettings.Col];
				var x = cellDimension.Top;
				columns[i].SetColumnCoordinates(cellDimension.Width, cellDimension.Height, x, cellDimension.Left, area);
			}
			foreach (var imageComponentViewModel in sequenceSelectorMarkerViewModel.ImageComponentViewModels)
			{
				// Each sequence image is matched to the marker image with the same row, column and
				// area. Single throws on zero or several matches, so these triples must be unique.
				var componentViewModel = markerController.ViewModel.ComponentsViewModel
					.OfType<Core.ViewModels.MarkerComponents.IImageComponentViewModel>()
					.Single(e => ((IImageSettings)e.Settings).Row == imageComponentViewModel.GridRow &&
					             ((IImageSettings)e.Settings).Col == imageComponentViewModel.GridCol &&
					             ((IImageSettings)e.Settings).Area == imageComponentViewModel.Area);
				var top = componentViewModel.Top;
				imageComponentViewModel.Top = top;
				imageComponentViewModel.Left = componentViewModel.Left;
				// Collapsed images outside the shown area take no layout space.
				imageComponentViewModel.Visibility = imageComponentViewModel.Area == area ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public abstract Core.Printing.PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter);
		public abstract INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media);

		public abstract bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings);

		public abstract bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings);

		public IDocumentSettings DefaultDocumentSettings(int mediaId)
		{
			return new DocumentSettings
			{
				FullCutSettings = 0,
				HalfCutSettings = 0
			};
		}

		public bool MultilineTextSupported()
		{
			return true;
		}

		public string GetTextBoxComponentDataTemplate()
		{
			return "Ralsalor.Printing.GridReliant.Templates.TextBoxComponentDataTemplate.xaml";
		}

		public string GetFrameComponentDataTemplate()
		{
			return "Ralsalor.Printing.GridReliant.Templates.FrameComponentDataTemplate.xaml";
		}

		public int GetWidth(IMediaDimension dimension, Core.MarkerComponents.MarkerOrientation orientation)
		{
			return markerLayoutSizeService.GetWidth(dimension, orientation);
		}

		public int GetHeight(IMediaDimension dimension, Core.MarkerComponents.MarkerOrientation orientation)
		{
			return markerLayoutSizeService.GetHeight(dimension, orientation);
		}

		public bool CanChangeRenderingOption => true;

		/// <summary>
		/// Defaults to single-sided; derived connectors can override this to report double-sided
		/// support.
		/// </summary>
		public virtual bool IsDoubleSidePrinter(int printerId)
		{
			return false;
		}
	}
}
