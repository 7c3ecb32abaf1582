/*
 * Logs the views that a region activates or deactivates. Attach must be called after Region is
 * set, and from then on each change to ActiveViews writes one debug line per view.
 */
using System.Collections;
using System.Collections.Specialized;
using Prism.Regions;
using Ralsalor.Core.Interaction;

namespace Ralsalor.CompositePresentation.RegionAdapters
{
    /// <summary>
    /// Logs each view that becomes active or inactive in its region, with the region's name.
    /// </summary>
    public class RegionNavigationLogger : IRegionNavigationLogger
    {
        private readonly ILoggerFacade _logger;

        public RegionNavigationLogger(ILoggerFacade logger)
        {
            _logger = logger;
        }

        public IRegion Region { get; set; }

        public void Attach()
        {
            Region.ActiveViews.CollectionChanged += OnActiveViewsChanged;
        }

        private void OnActiveViewsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A replace gives both lists, so one change can log activated and deactivated views.
            Log("activated", e.NewItems);
            Log("deactivated", e.OldItems);
        }

        private void Log(string change, IList views)
        {
            // Adds have no old items and removals have no new items.
            if (views == null)
            {
                return;
            }

            foreach (var view in views)
            {
                // Only the view's type name is logged, not its state.
                _logger.Debug($"Region {Region.Name}: {view.GetType().Name} {change}");
            }
        }
    }
}
