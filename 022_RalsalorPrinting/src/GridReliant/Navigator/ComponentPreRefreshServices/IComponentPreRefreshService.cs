/*
 * Declares a service that reports whether it handles a given component view model and prepares
 * that view model ahead of a refresh.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
	public interface IComponentPreRefreshService
	{
		bool IsSupported(IComponentViewModel viewModel);
		void PreRefresh(IComponentViewModel viewModel);
	}
}
