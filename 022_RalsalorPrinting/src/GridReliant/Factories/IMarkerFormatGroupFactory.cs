/*
 * Declares a factory whose single method creates the marker alignment ribbon group as a view
 * model, with no input parameters.
 */
using Ralsalor.Core.Views;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Core.ViewModels;
using System.Net.Mime;
using Norbeza.Core.Components.Enums;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Ralsalor.Printing.GridReliant.Factories
{
	public interface IMarkerFormatGroupFactory
	{
		RibbonGroupViewModel CreateMarkerAlignmentGroup();
	}
}
