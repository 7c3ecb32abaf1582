// Stand-in for Prism (Prism.Regions), written from the project's callers: regions hold and
// activate views; hosts name their region with RegionManager.RegionName.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
    }

    internal sealed class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        public ViewsCollection(ObservableCollection<object> views)
            : base(views)
        {
        }
    }

    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        /// <summary>
        /// The host's RegionManager.RegionContext; every view in the region gets it through
        /// RegionContext.GetObservableContext.
        /// </summary>
        object Context { get; set; }

        void Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);
    }

    /// <summary>
    /// A region where any number of its views can be active.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _activeViews = new ObservableCollection<object>();
        private object _context;

        public Region()
        {
            Views = new ViewsCollection(_views);
            ActiveViews = new ViewsCollection(_activeViews);
        }

        public string Name { get; set; }

        public IViewsCollection Views { get; }

        public virtual IViewsCollection ActiveViews { get; }

        public object Context
        {
            get => _context;
            set
            {
                _context = value;
                foreach (var view in _views)
                {
                    PassContext(view);
                }
            }
        }

        public void Add(object view)
        {
            if (_views.Contains(view))
            {
                throw new InvalidOperationException("View already exists in region.");
            }

            PassContext(view);
            _views.Add(view);
        }

        public void Remove(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The region does not contain the specified view.", nameof(view));
            }

            _activeViews.Remove(view);
            _views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The region does not contain the specified view.", nameof(view));
            }

            if (!_activeViews.Contains(view))
            {
                _activeViews.Add(view);
            }
        }

        public virtual void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }

        private void PassContext(object view)
        {
            if (view is FrameworkElement element)
            {
                RegionContext.GetObservableContext(element).Value = _context;
            }
        }
    }

    /// <summary>
    /// Every view of the region is active.
    /// </summary>
    public class AllActiveRegion : Region
    {
        public override IViewsCollection ActiveViews => Views;

        public override void Deactivate(object view)
        {
            throw new InvalidOperationException("Deactivation is not possible in this type of region.");
        }
    }

    /// <summary>
    /// At most one view is active; activating another deactivates it.
    /// </summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            var current = ActiveViews.FirstOrDefault();
            if (current != null && current != view)
            {
                Deactivate(current);
            }

            base.Activate(view);
        }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        /// <summary>
        /// Throws KeyNotFoundException when no host has made a region of that name.
        /// </summary>
        IRegion this[string regionName] { get; }

        void Add(IRegion region);
    }

    internal sealed class RegionCollection : IRegionCollection
    {
        private readonly List<IRegion> _regions = new List<IRegion>();

        public IRegion this[string regionName]
        {
            get
            {
                return _regions.FirstOrDefault(r => r.Name == regionName)
                       ?? throw new KeyNotFoundException($"The region manager does not contain the {regionName} region.");
            }
        }

        public void Add(IRegion region)
        {
            if (_regions.Any(r => r.Name == region.Name))
            {
                throw new ArgumentException($"Region with the given name is already registered: {region.Name}");
            }

            _regions.Add(region);
        }

        public IEnumerator<IRegion> GetEnumerator()
        {
            return _regions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// The view type is resolved and added to the region when the region is made, or at once if
        /// it already exists.
        /// </summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    /// <summary>
    /// Holds the regions. A host element gets a region through the RegionName attached property:
    /// the region is made by the adapter mapped to the host's type once a region manager is found
    /// on the host or one of its parents (the shell gets the application's).
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static readonly DependencyProperty RegionContextProperty =
            DependencyProperty.RegisterAttached("RegionContext", typeof(object), typeof(RegionManager), new PropertyMetadata(OnRegionContextChanged));

        private static readonly DependencyProperty HostedRegionProperty =
            DependencyProperty.RegisterAttached("HostedRegion", typeof(IRegion), typeof(RegionManager), new PropertyMetadata(null));

        private static readonly List<DependencyObject> PendingHosts = new List<DependencyObject>();

        private readonly IRegionViewRegistry _regionViewRegistry;

        public RegionManager(IRegionViewRegistry regionViewRegistry)
        {
            _regionViewRegistry = regionViewRegistry;
        }

        public IRegionCollection Regions { get; } = new RegionCollection();

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            _regionViewRegistry.RegisterViewWithRegion(regionName, viewType);
            return this;
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        public static object GetRegionContext(DependencyObject target)
        {
            return target.GetValue(RegionContextProperty);
        }

        public static void SetRegionContext(DependencyObject target, object value)
        {
            target.SetValue(RegionContextProperty, value);
        }

        /// <summary>
        /// Makes the regions of the hosts that could not find a region manager before.
        /// </summary>
        public static void UpdateRegions()
        {
            foreach (var host in PendingHosts.ToList())
            {
                TryCreateRegion(host);
            }
        }

        private static void OnRegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            PendingHosts.Add(host);
            if (host is FrameworkElement element)
            {
                element.Loaded += OnHostLoaded;
            }

            TryCreateRegion(host);
        }

        private static void OnHostLoaded(object sender, RoutedEventArgs e)
        {
            TryCreateRegion((DependencyObject)sender);
        }

        private static void OnRegionContextChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            if (host.GetValue(HostedRegionProperty) is IRegion region)
            {
                region.Context = e.NewValue;
            }
        }

        private static void TryCreateRegion(DependencyObject host)
        {
            var regionManager = FindRegionManager(host);
            if (regionManager == null || !PendingHosts.Remove(host))
            {
                return;
            }

            if (host is FrameworkElement element)
            {
                element.Loaded -= OnHostLoaded;
            }

            var adapter = ContainerLocator.Current.Resolve<RegionAdapterMappings>().GetMapping(host.GetType());
            var region = adapter.Initialize(host, GetRegionName(host));
            region.Context = GetRegionContext(host);
            host.SetValue(HostedRegionProperty, region);
            regionManager.Regions.Add(region);
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            while (element != null)
            {
                var regionManager = GetRegionManager(element);
                if (regionManager != null)
                {
                    return regionManager;
                }

                element = LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null);
            }

            return null;
        }
    }

    /// <summary>
    /// Gives each view its region's context.
    /// </summary>
    public static class RegionContext
    {
        private static readonly DependencyProperty ObservableRegionContextProperty =
            DependencyProperty.RegisterAttached("ObservableRegionContext", typeof(ObservableObject<object>), typeof(RegionContext), new PropertyMetadata(null));

        public static ObservableObject<object> GetObservableContext(FrameworkElement view)
        {
            var context = (ObservableObject<object>)view.GetValue(ObservableRegionContextProperty);
            if (context == null)
            {
                context = new ObservableObject<object>();
                view.SetValue(ObservableRegionContextProperty, context);
            }

            return context;
        }
    }
}
