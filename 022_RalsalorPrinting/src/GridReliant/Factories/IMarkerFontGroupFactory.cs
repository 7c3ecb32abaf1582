/*
 * Declares a factory that produces the marker font ribbon group as a view model.
 */
using Ralsalor.Core;
using Ralsalor.Core.Views;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Core.ViewModels;
using System.Windows;

namespace Ralsalor.Printing.GridReliant.Factories
{
	public interface IMarkerFontGroupFactory
	{
		RibbonGroupViewModel CreateMarkerFontGroup();
	}
}
