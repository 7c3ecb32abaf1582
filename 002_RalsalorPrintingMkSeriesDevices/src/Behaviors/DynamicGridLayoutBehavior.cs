/*
 * Attaches to a Grid and, when attached, creates a layout manager that wraps that grid. On the
 * grid's first Loaded event it hands the manager to the DataContext if that is an edit-layout
 * dialog view model, then unhooks the handler. Detaching or disposing disposes the manager, while
 * the finalizer path leaves it alone.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.MkSeriesDevices.Services;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Behaviors
{
    public class DynamicGridLayoutBehavior : Behavior<Grid>, IDisposable
    {
        private IDynamicGridLayoutManager _dynamicGridLayoutManager;

        protected override void OnAttached()
        {
            base.OnAttached();
            var grid = AssociatedObject;
            _dynamicGridLayoutManager = new DynamicGridLayoutManager(grid);
            grid.Loaded += GridOnLoaded;
        }

        protected override void OnDetaching()
        {
            Dispose();
        }

        private void GridOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var grid = sender as Grid;
            var viewModel = grid?.DataContext as IEditLayoutDialogViewModel;
            if (viewModel != null)
            {
                viewModel.DynamicGridLayoutManager = _dynamicGridLayoutManager;
            }

            if (grid != null)
            {
                // The handler removes itself, so later Loaded events, such as the grid re-entering
                // the visual tree, do not assign the manager again.
                grid.Loaded -= GridOnLoaded;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dynamicGridLayoutManager?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DynamicGridLayoutBehavior()
        {
            Dispose(false);
        }
    }
}
