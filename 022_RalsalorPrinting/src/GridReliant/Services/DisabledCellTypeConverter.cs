/*
 * Turns grid cells into disabled cells through the settings service. The change is allowed only
 * for a single selected cell that no variable data source sequence refers to.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Properties;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class DisabledCellTypeConverter : BaseCellTypeConverter
    {
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;

        public DisabledCellTypeConverter(IMarkerComponentSettingsService markerComponentSettingsService)
        {
            _markerComponentSettingsService = markerComponentSettingsService;
        }

        public override bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells,
            IList<IComponentSettings> markerComponentsSettings)
        {
            // Both multi-selection and an empty selection are rejected.
            if (selectedCells.Count != 1)
            {
                return false;
            }

            // The count check above guarantees that First() gets the only selected cell.
            var id = selectedCells.First().GridComponentSettings.Id;

            // True when no Sequence entry of any variable data source has the cell's Id as its
            // ReferenceId; with no such sources, All returns true.
            return markerComponentsSettings
                .OfType<IComponentDataSourceSettings>()
                .Select(x => x.DataSource)
                .OfType<IComponentVariableDataSource>()
                .SelectMany(x => x.Sequence)
                .All(x => x.ReferenceId != id);
        }

        public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight, int area,
            IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
        {
            // Each selected cell is converted by its Row and Column within the given area.
            foreach (var cell in selectedCells)
            {
                _markerComponentSettingsService.ChangeCellToDisabled(markerComponentsSettings, mediaHeight, cell.Row, cell.Column, area);
            }
        }

        public override string ToolTip => Resources.EditLayoutChangeToDisabledCellTooltip;

        public override string IconPath => @"Resources\cell-disabled.png";
    }
}
