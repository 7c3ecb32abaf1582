/*
 * Describes how a dynamic grid's content is built: horizontal and vertical splitters, per-cell
 * buttons, row and column definitions and margins. Settable callbacks let the owner react to
 * splitter drags, hovered-cell changes and button selection. Implementations must be disposable.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Views
{
    public interface IDynamicGridLayoutManager : IDisposable
    {
        Action<int, double> HorizontalSplitterOnDragDeltaAction { get; set; }
        Action<int, double> VerticalSplitterOnDragDeltaAction { get; set; }
        Action<ILayoutGridCellViewModel> HoveredCellChangedAction { get; set; }
        Action ButtonSelectionChangedAction { get; set; }
        /// <summary>
        /// Each call creates one element from the settings or cell view model passed in.
        /// </summary>
        void CreateHorizontalSplitter(IGridComponentSettings gridComponentSettings);
        void CreateVerticalSplitter(IGridComponentSettings gridComponentSettings);
        void CreateButton(ILayoutGridCellViewModel layoutGridCellViewModel);
        void CreateGridDefinitions(ICollection<IDynamicGridRow> gridRows, ICollection<IDynamicGridColumn> gridColumns);
        void CreateGridMargins(Thickness gridMargins);
        void ClearGridContent();
    }
}
