/*
 * Cell type converter that turns the selected layout grid cells into text cells through the marker
 * component settings service.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Properties;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class TextCellTypeConverter : BaseCellTypeConverter
    {
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;

        public TextCellTypeConverter(IMarkerComponentSettingsService markerComponentSettingsService)
        {
            _markerComponentSettingsService = markerComponentSettingsService;
        }

        public override bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells,
            IList<IComponentSettings> markerComponentsSettings)
        {
            // Any non-empty selection can be converted, and the current settings are not examined.
            return selectedCells.Count > 0;
        }

        public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells,
            IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
        {
            foreach (var cell in selectedCells)
            {
                // Each selected cell is changed on its own by row and column, with the same
                // settings list, media height and area passed for every cell.
                _markerComponentSettingsService.ChangeCellToText(markerComponentsSettings, mediaHeight, cell.Row, cell.Column, area);
            }
        }

        public override string ToolTip => Resources.EditLayoutChangeToTextCellTooltip;
        public override string IconPath => @"Images/Component/TextCell.png";
    }
}
