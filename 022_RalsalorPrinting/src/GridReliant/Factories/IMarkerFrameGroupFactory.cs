/*
 * Declares a factory that creates the marker frame ribbon group view model.
 */
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.Factories
{
	public interface IMarkerFrameGroupFactory
	{
		RibbonGroupViewModel CreateMarkerFrameGroup();
	}
}
