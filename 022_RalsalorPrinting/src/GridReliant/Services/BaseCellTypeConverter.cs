/*
 * Base for cell type converters: it allows a change only when exactly one cell is selected and
 * leaves the change itself, the tooltip and the icon to subclasses.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.GridReliant.Services
{
	public abstract class BaseCellTypeConverter : ICellTypeConverter
	{
		public virtual bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings)
		{
			// The component settings are not consulted; zero or several selected cells give false.
			return selectedCells.Count == 1;
		}

		public abstract void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings, decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore);
		public abstract string ToolTip { get; }
		public abstract string IconPath { get; }
	}
}
