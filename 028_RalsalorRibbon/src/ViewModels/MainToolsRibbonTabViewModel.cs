/*
 * Builds the main tools ribbon tab by appending the supplied groups and taking its header text
 * from the resource strings.
 */
using Ralsalor.Core.Helpers;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels
{
	public class MainToolsRibbonTabViewModel : RibbonTabViewModel, IMainToolsRibbonTabViewModel
	{
		#region [ Constructors ]

		public MainToolsRibbonTabViewModel(params RibbonGroupViewModel[] ribbonGroups)
		{
			Groups.AddRange(ribbonGroups);
			Text = Resources.MainToolsRibbonTabHeader;
		}

		#endregion
	}
}
