/*
 * Adds a row or a column to the grid layout of the one selected marker, through two commands whose
 * enabled state follows the current selection. The navigator and the focused grid cell reach the
 * service only through event-aggregator events, so the commands stay disabled until those events
 * have set that state. Each insertion reads the marker's frame settings and checks that the new
 * row or column leaves every track at least MIN_WIDTH. It then clones the component settings and
 * has the marker settings service add the track after the focused cell, or after the last cell.
 * Finally it wraps the clone in a change-template command and publishes it for undo/redo.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using Business.Command;
    using Business.Events;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Prism.Commands;
    using Prism.Events;
    using Ralsalor.Core;
    using Ralsalor.Core.Controller;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.ViewModels.MarkerComponents;
    using Ralsalor.Core.Views;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.GridReliant.Navigator;
    using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
    using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
    using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
    using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

    public class CellInsertService : ICellInsertService
    {
        /// <summary>
        /// Smallest size each row or column may have once the new one is added; the space checks
        /// divide the usable size by the new track count and compare the result against this value.
        /// </summary>
        private static readonly decimal MIN_WIDTH = 1m;
        private readonly IComponentSettingsService componentSettingsService;
        private readonly IEventAggregator eventAggregator;
        private readonly IMarkerComponentSettingsService markerComponentSettingsService;
        /// <summary>
        /// Called once per insertion, so each published undo/redo command is a separate instance
        /// carrying its own parameters.
        /// </summary>
        private readonly Func<IChangeTemplateLayout> createChangeTemplateCommand;
        /// <summary>
        /// Set only by NavigatorViewModelCreatedEvent; until then it is null, and both commands
        /// report that they cannot run.
        /// </summary>
        private INavigatorViewModelCore navigatorViewModelCore;
        /// <summary>
        /// Set by FocusChangedEvent and may be null; null means that no grid cell is focused, so
        /// insertion goes after the last row or column of the whole grid and targets the front
        /// area.
        /// </summary>
        private IGridComponentViewModel selectedComponentViewModel;
        private readonly DelegateCommand addColumnCommand;
        private readonly DelegateCommand addRowCommand;

        public CellInsertService(IEventAggregator eventAggregator, IComponentSettingsService componentSettingsService, IMarkerComponentSettingsService markerComponentSettingsService, Func<IChangeTemplateLayout> createChangeTemplateCommand)
        {
            this.eventAggregator = eventAggregator;
            this.componentSettingsService = componentSettingsService;
            this.markerComponentSettingsService = markerComponentSettingsService;
            this.createChangeTemplateCommand = createChangeTemplateCommand;

            // Both commands share one can-execute rule and are refreshed together whenever the
            // navigator, the selected controllers or the focus changes.
            this.addColumnCommand = new DelegateCommand(this.AddColumn, this.IsSelectedSingleItem);
            this.addRowCommand = new DelegateCommand(this.AddRow, this.IsSelectedSingleItem);

            // These subscriptions are the only way the service learns about the navigator and the
            // focused cell.
            this.eventAggregator.GetEvent<FocusChangedEvent>().Subscribe(this.OnFocusChanged);
            this.eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(this.OnNavigatorViewModelCreated);
        }

        private bool IsSelectedSingleItem()
        {
            // For the Mk10Dh device, or for media with a forced layout, a focused grid cell is
            // required; otherwise exactly one marker controller must be selected.
            if (this.navigatorViewModelCore?.OpenedDocument?.DeviceId == PrintersCodes.Mk10Dh || this.navigatorViewModelCore?.DocumentMedia?.MediaDimension is IForcedLayoutMediaDimension)
            {
                return this.selectedComponentViewModel != null;
            }

            // When the navigator is null, Count yields null, which is not equal to 1, so the
            // command is disabled.
            return this.navigatorViewModelCore?.SelectedMarkerControllers.Count == 1;
        }

        private void AddRow()
        {
            var documentMedia = this.navigatorViewModelCore.DocumentMedia;
            var selectedMarkerController = this.navigatorViewModelCore.SelectedMarkerControllers[0];
            var originalSettings = selectedMarkerController.ViewModel.GetComponentsSettings();
            // Single throws unless the marker holds exactly one frame settings object.
            var originalSettingsPart = originalSettings.OfType<IFrameSettings>().Single();
            // A frame width of 0 marks an auto-sized frame; the flag is kept so ChangeMediaLayout
            // can restore width 0 on the edited copy.
            var wasAutoSize = originalSettingsPart.Width == 0;
            var area = GetArea(this.selectedComponentViewModel);

            // For example, a MediaHeight of 300 is passed as 30; with MarginTopInMm 5 and 3 rows,
            // (30 - 10) / 4 = 5, which is at least 1, so the row is added.
            if (!this.HasEnoughSpaceForNewRow(originalSettingsPart, documentMedia.MediaDimension.MediaHeight / 10m, area))
            {
                return;
            }

            // All edits go to a clone, so the live marker settings remain unchanged until the
            // undo/redo command applies them.
            var clonedSettings = this.componentSettingsService.Clone(originalSettings);
            var lastRow = GetMaxRow(this.selectedComponentViewModel, clonedSettings);
            // Only the second element of the tuple is used, which is one tenth of the dimension
            // selected by the marker orientation.
            var mediaMinimumPosition = GetMinimumRelevantDimension(documentMedia.MediaDimension, this.navigatorViewModelCore.DocumentSettings.MarkerOrientation).Width;
            this.markerComponentSettingsService.AddRow(documentMedia.MediaDimension, clonedSettings, mediaMinimumPosition, lastRow, area, 1);
            this.ChangeMediaLayout(clonedSettings, wasAutoSize);
        }

        private void AddColumn()
        {
            var documentMedia = this.navigatorViewModelCore.DocumentMedia;
            var selectedMarkerController = this.navigatorViewModelCore.SelectedMarkerControllers[0];
            var originalSettings = selectedMarkerController.ViewModel.GetComponentsSettings();
            var originalSettingsPart = originalSettings.OfType<IFrameSettings>().Single();
            var wasAutoSize = originalSettingsPart.Width == 0;
            var area = GetArea(this.selectedComponentViewModel);

            if (!this.HasEnoughSpaceForNewColumn(originalSettingsPart, documentMedia.MediaDimension.MediaWidth / 10m, area))
            {
                return;
            }

            var clonedSettings = this.componentSettingsService.Clone(originalSettings);
            var lastCol = GetMaxCol(this.selectedComponentViewModel, clonedSettings);
            this.markerComponentSettingsService.AddColumn(documentMedia.MediaDimension, clonedSettings, lastCol, area, 1);
            this.ChangeMediaLayout(clonedSettings, wasAutoSize);
        }

        /// <summary>
        /// Counts the back rows when the frame is double-sided and the back area is targeted, and
        /// the front rows otherwise.
        /// </summary>
        private bool HasEnoughSpaceForNewRow(IFrameSettings frameSettings, decimal? mediaHeight, int area)
        {
            var rowsCount = frameSettings.Rows.Count;
            if (frameSettings is IDoubleSideFrameSettings doubleSideFrameSettings && area == MarkerArea.Back)
            {
                rowsCount = doubleSideFrameSettings.BackRows.Count;
            }

            // If the media height is null, the ?? turns the usable height into 0, and the check
            // fails for any row count.
            var height = (mediaHeight - frameSettings.MarginTopInMm * 2m) ?? 0m;
            return height / (rowsCount + 1) >= MIN_WIDTH;
        }

        private bool HasEnoughSpaceForNewColumn(IFrameSettings frameSettings, decimal? mediaWidth, int area)
        {
            // An auto-sized frame (width 0) always has room for another column.
            if (frameSettings.Width == 0)
            {
                return true;
            }

            // A media width of 0 falls back to the frame's own width.
            var width = mediaWidth == 0 ? frameSettings.Width : mediaWidth;

            var rowsCount = frameSettings.Columns.Count;
            if (frameSettings is IDoubleSideFrameSettings doubleSideFrameSettings && area == MarkerArea.Back)
            {
                rowsCount = doubleSideFrameSettings.BackColumns.Count;
            }

            // For example, a width of 50, a left margin of 5 and 3 columns give (50 - 10) / 4 =
            // 10, which passes; with 45 columns the result is 40 / 46, below 1, so the column is
            // refused.
            var frameWidth = width - frameSettings.MarginLeftInMm * 2m;
            return frameWidth / (rowsCount + 1) >= MIN_WIDTH;
        }

        private static int GetArea(IComponentViewModel componentViewModel)
        {
            // With no focused cell, the front area is used; otherwise the cast requires the
            // focused cell's settings to be grid settings.
            if (componentViewModel == null)
            {
                return MarkerArea.Front;
            }

            return ((IGridComponentSettings) componentViewModel.Settings).Area;
        }

        /// <summary>
        /// Returns the last row that a cell covers: a cell at Row 2 with RowSpan 3 covers rows 2 to
        /// 4 and gives 4.
        /// </summary>
        private static int GetMaxRow(IComponentViewModel componentViewModel, IEnumerable<IComponentSettings> settings)
        {
            if (componentViewModel == null)
            {
                // With no focused cell, the bottom edge is taken over all grid cells; Max throws
                // when there are none.
                return settings.OfType<IGridComponentSettings>().Max(e => e.Row + e.RowSpan - 1);
            }

            var selectedItemSettings = (IGridComponentSettings) componentViewModel.Settings;
            return selectedItemSettings.Row + selectedItemSettings.RowSpan - 1;
        }

        private static int GetMaxCol(IComponentViewModel componentViewModel, IEnumerable<IComponentSettings> settings)
        {
            if (componentViewModel == null)
            {
                return settings.OfType<IGridComponentSettings>().Max(e => e.Col + e.ColSpan - 1);
            }

            var selectedItemSettings = (IGridComponentSettings) componentViewModel.Settings;
            return selectedItemSettings.Col + selectedItemSettings.ColSpan - 1;
        }

        private void OnNavigatorViewModelCreated(INavigatorViewModelCore viewModel)
        {
            // Detaches the handler from the previous navigator's selection so that a replaced
            // navigator no longer refreshes these commands.
            if (this.navigatorViewModelCore != null)
            {
                if (this.navigatorViewModelCore?.SelectedMarkerControllers != null)
                {
                    this.navigatorViewModelCore.SelectedMarkerControllers.CollectionChanged -= this.SelectedMarkerControllersCollectionChanged;
                }
            }

            this.navigatorViewModelCore = viewModel;
            if (this.navigatorViewModelCore?.SelectedMarkerControllers != null)
            {
                this.navigatorViewModelCore.SelectedMarkerControllers.CollectionChanged += this.SelectedMarkerControllersCollectionChanged;
            }

            // The new navigator can change the result of IsSelectedSingleItem, so the UI is told
            // to query it again.
            this.RaiseCanExecuteChanged();
        }

        private void SelectedMarkerControllersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RaiseCanExecuteChanged();
        }

        private void OnFocusChanged(IGridComponentViewModel componentViewModel)
        {
            this.selectedComponentViewModel = componentViewModel;
            this.RaiseCanExecuteChanged();
        }

        private void RaiseCanExecuteChanged()
        {
            this.AddColumnCommand.RaiseCanExecuteChanged();
            this.AddRowCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand AddColumnCommand { get => this.addColumnCommand; }
        public DelegateCommand AddRowCommand { get => this.addRowCommand; }

        private void ChangeMediaLayout(IList<IComponentSettings> newSettings, bool wasAutoSize)
        {
            // A fresh command per change is created, so earlier undo entries keep their own
            // settings.
            var command = this.createChangeTemplateCommand();
            if (wasAutoSize)
            {
                // Restores the auto-size marker on the clone, so an auto-sized frame stays
                // auto-sized after the change is applied.
                newSettings.OfType<IFrameSettings>().Single().Width = 0;
            }

            command.SetParameters(this.navigatorViewModelCore, newSettings);
            this.eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        private static (decimal Height, decimal Width) GetMinimumRelevantDimension(IMediaDimension mediaDimension, MarkerOrientation orientation)
        {
            // The default orientation returns (MediaWidth / 10, MediaHeight / 10); any other
            // orientation swaps the pair. For example, with width 500 and height 300, the default
            // orientation gives Width 30 and the other gives Width 50.
            if (orientation == default(MarkerOrientation))
            {
                return ((decimal)mediaDimension.MediaWidth * 0.1m, (decimal)mediaDimension.MediaHeight * 0.1m);
            }

            return ((decimal)mediaDimension.MediaHeight * 0.1m, (decimal)mediaDimension.MediaWidth * 0.1m);
        }
    }
}
