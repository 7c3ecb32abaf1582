/*
 * Adds child views to a marker view from its view model's components, walking each component view
 * model in list order and adding every view it exposes.
 */
using System.Windows;
using Microsoft.Practices.Unity;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public class MarkerComponentsService : IMarkerComponentsService
    {
        public void InitializeComponents(IMarkerView view)
        {
            IMarkerViewModel vm = view.ViewModel;
            // A null view model, a null component list or an empty list returns without adding
            // anything.
            if (vm?.ComponentsViewModel == null || vm.ComponentsViewModel.Count == 0) return;

            foreach (IComponentViewModel item in vm.ComponentsViewModel)
            {
                AddComponentViews(view, item);
            }
        }

        private static void AddComponentViews(IMarkerView e, IComponentViewModel componentViewModel)
        {
            foreach (IView item in componentViewModel.Views)
            {
                e.AddChildren(item);
            }
        }

    }
}
