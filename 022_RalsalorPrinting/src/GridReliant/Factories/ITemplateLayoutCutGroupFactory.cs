/*
 * Declares a factory for four ribbon group view models: template and layout, marker length, and
 * margin, dimensions and cut settings, either for all markers or for a single marker.
 */
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.Factories
{
	public interface ITemplateLayoutCutGroupFactory
	{
		RibbonGroupViewModel CreateTemplateAndLayoutGroup();
		RibbonGroupViewModel CreateMarkerLengthGroup();
		RibbonGroupViewModel CreateAllMarkersMarginDimensionsAndCutGroup();
		RibbonGroupViewModel CreateSingleMarkerMarginDimensionsAndCutGroup();
	}
}
