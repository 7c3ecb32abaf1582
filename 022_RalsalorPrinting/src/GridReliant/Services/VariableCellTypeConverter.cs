/*
 * Lets a grid cell become a variable sequence cell from the layout editor, and supplies the
 * tooltip and icon resources for that option. CanChangeCellType allows the change only for a
 * single selected cell that no existing sequence references. ChangeCellType hands the work to the
 * cell type loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Core.Resources;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class VariableCellTypeConverter : BaseCellTypeConverter
    {
        private readonly ICellTypeLoaderService _cellTypeLoaderService;

        public VariableCellTypeConverter(ICellTypeLoaderService cellTypeLoaderService)
        {
            _cellTypeLoaderService = cellTypeLoaderService;
        }

        public override bool CanChangeCellType(IList<Core.ViewModels.ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings)
        {
            // Selecting zero cells or several cells disables the change.
            if (selectedCells.Count != 1)
                return false;

            var currentId = selectedCells.First().GridComponentSettings.Id;

            // If any part of any variable sequence has a ReferenceId equal to this cell's Id, the
            // change is refused. With no sequences at all, All over the empty set returns true.
            return markerComponentsSettings.OfType<IVariableSequenceSettings>()
                .SelectMany(v=>v.Sequence)
                .All(p => p.ReferenceId != currentId);
        }

        public override void ChangeCellType(IList<Core.ViewModels.ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
        {
            // Single throws unless exactly one cell is selected, which matches what
            // CanChangeCellType requires.
            var currentCell = selectedCells.Single();
            try
            {
                // The `as` cast yields null when the cell's settings are not a variable sequence,
                // and that null is passed on as is.
                var cell = currentCell.GridComponentSettings as IVariableSequenceSettings;
                _cellTypeLoaderService.LoadSequence(navigatorViewModelCore, markerComponentsSettings, currentCell, mediaHeight, area, cell);
            }
            catch (OperationCanceledException){}
        }

        public override string ToolTip => Properties.Resources.EditLayoutChangeToVariableSequenceCellTooltip;

        public override string IconPath => Resources.EditVariableSequence;
    }
}
