/*
 * Converts the selected layout grid cells to another cell type. CanChangeCellType checks the
 * selection against the marker's component settings. ChangeCellType applies the change using the
 * media height, area, frame settings and navigator core. The tooltip and icon path present the
 * conversion.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface ICellTypeConverter
    {
        bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings);

        void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore);

        string ToolTip { get; }
        string IconPath { get; }
    }
}
