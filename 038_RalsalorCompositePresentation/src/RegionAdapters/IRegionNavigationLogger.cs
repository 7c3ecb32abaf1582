using Prism.Regions;

namespace Ralsalor.CompositePresentation.RegionAdapters
{
    /// <summary>
    /// Region behavior that writes to the log which views a region shows.
    /// </summary>
    public interface IRegionNavigationLogger : IRegionBehavior
    {
    }
}
