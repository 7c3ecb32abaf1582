/*
 * Connects a Prism region to a Telerik ribbon backstage. The adapter watches the region's active
 * views and copies each add or removal into the backstage item collection. The region it creates
 * keeps every view active, so registering a view is enough to show it.
 */
using System.Collections.Specialized;
using System.Windows;
using Prism.Regions;
using Telerik.Windows.Controls;

namespace Ralsalor.CompositePresentation.RegionAdapters
{
    public class BackstageRegionAdapter : RegionAdapterBase<RadRibbonBackstage>
    {
        public BackstageRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory): base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, RadRibbonBackstage regionTarget)
        {
            // Each view added to the region must be a RadRibbonBackstageItem, because the foreach
            // casts every element and throws InvalidCastException on any other type. Only Add and
            // Remove actions change the backstage items.
            region.ActiveViews.CollectionChanged += (sender, e) =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (RadRibbonBackstageItem item in e.NewItems)
                        {
                            regionTarget.Items.Add(item);
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (RadRibbonBackstageItem item in e.OldItems)
                        {
                            regionTarget.Items.Remove(item);
                        }
                        break;
                }
            };

        }

        protected override IRegion CreateRegion()
        {
            // AllActiveRegion makes each added view active at once, which is what raises the Add
            // event handled above.
            return new AllActiveRegion();
        }
    }
}
