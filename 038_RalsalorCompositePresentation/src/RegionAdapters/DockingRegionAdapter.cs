using Prism.Regions;
using Ralsalor.CompositePresentation.Docking;
using Telerik.Windows.Controls;

namespace Ralsalor.CompositePresentation.RegionAdapters
{
    /// <summary>
    /// Hosts a region in the docking: the region's views are the docking's panes, placed by
    /// ShellDockingPanesFactory (side panes by their Position, documents in the document host).
    /// </summary>
    public class DockingRegionAdapter : RegionAdapterBase<RadDocking>
    {
        public DockingRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, RadDocking regionTarget)
        {
            // The factory is set before the source, so the first panes are already placed by it.
            regionTarget.DockingPanesFactory = new ShellDockingPanesFactory();
            regionTarget.PanesSource = region.Views;
        }

        /// <summary>
        /// Every pane and document in the docking is shown, so all views of the region are active.
        /// </summary>
        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}
