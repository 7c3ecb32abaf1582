// Stand-in for Prism (Prism.Regions adapters and behaviors), written from the project's
// callers: 038's BackstageRegionAdapter and App.ConfigureRegionAdapterMappings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using Prism.Ioc;

namespace Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>
    /// Makes the region for a host control: CreateRegion, then Adapt joins region and control,
    /// then the behaviors of the factory are attached.
    /// </summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        public IRegionBehaviorFactory RegionBehaviorFactory { get; set; }

        /// <summary>
        /// A null regionTarget is taken without a check here, where Prism's adapter base throws
        /// ArgumentNullException.
        /// </summary>
        public IRegion Initialize(T regionTarget, string regionName)
        {
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            AttachBehaviors(region, regionTarget);
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName)
        {
            return Initialize((T)regionTarget, regionName);
        }

        /// <summary>
        /// Attaches the factory's behaviors itself, so a derived adapter that overrides this
        /// without calling base loses them. In Prism this hook is empty, and a separate
        /// AttachDefaultBehaviors step adds each factory behavior to the region's behavior
        /// collection.
        /// </summary>
        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
            foreach (var behaviorKey in RegionBehaviorFactory)
            {
                var behavior = RegionBehaviorFactory.CreateFromKey(behaviorKey);
                behavior.Region = region;
                behavior.Attach();
            }
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>
    /// Which adapter makes the region of a host; a host type without its own mapping uses the
    /// mapping of its nearest base type.
    /// </summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            _mappings.Add(controlType, adapter);
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (_mappings.TryGetValue(type, out var adapter))
                {
                    return adapter;
                }
            }

            throw new KeyNotFoundException($"No region adapter is registered for {controlType}.");
        }
    }

    /// <summary>
    /// The control's items are the region's views, all active.
    /// </summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            // Sets ItemsSource without looking at the control, so items already declared in it
            // make WPF throw. Prism moves those items into the region first, and throws its own
            // InvalidOperationException when ItemsSource is already set.
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }

    /// <summary>
    /// The control shows the active view; the first view added becomes active when none is.
    /// </summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Does not check whether the control already has content or a Content binding. Prism
        /// throws InvalidOperationException in that case; here the content is overwritten once a
        /// view becomes active.
        /// </summary>
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (sender, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                {
                    region.Activate(e.NewItems[0]);
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }

    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    /// <summary>
    /// The behaviors every new region gets, by key; each is resolved from the container.
    /// </summary>
    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);

        IRegionBehavior CreateFromKey(string key);
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly IContainerExtension _container;
        private readonly Dictionary<string, Type> _behaviors = new Dictionary<string, Type>();

        public RegionBehaviorFactory(IContainerExtension container)
        {
            _container = container;
        }

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!_behaviors.ContainsKey(behaviorKey))
            {
                _behaviors.Add(behaviorKey, behaviorType);
            }
        }

        public IRegionBehavior CreateFromKey(string key)
        {
            return (IRegionBehavior)_container.Resolve(_behaviors[key]);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _behaviors.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Views registered for a region name, made by the container when their region needs them.
    /// </summary>
    public interface IRegionViewRegistry
    {
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getView)
        {
            RegionName = regionName;
            GetView = getView;
        }

        public string RegionName { get; }

        public Func<object> GetView { get; }
    }

    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly IContainerExtension _container;
        private readonly Dictionary<string, List<Func<object>>> _registeredContent = new Dictionary<string, List<Func<object>>>();

        public RegionViewRegistry(IContainerExtension container)
        {
            _container = container;
        }

        /// <summary>
        /// A plain strong event, so every auto-populate behavior that subscribes stays reachable
        /// from this registry. Prism keeps these listeners as weak delegates.
        /// </summary>
        public event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            return _registeredContent.TryGetValue(regionName, out var getViews)
                ? getViews.Select(getView => getView()).ToList()
                : new List<object>();
        }

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            Func<object> getView = () => _container.Resolve(viewType);
            if (!_registeredContent.TryGetValue(regionName, out var getViews))
            {
                getViews = new List<Func<object>>();
                _registeredContent.Add(regionName, getViews);
            }

            getViews.Add(getView);
            ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getView));
        }
    }

    /// <summary>
    /// Fills a new region with the views registered for its name, and adds views registered later.
    /// </summary>
    public class AutoPopulateRegionBehavior : IRegionBehavior
    {
        public const string BehaviorKey = "AutoPopulate";

        private readonly IRegionViewRegistry _regionViewRegistry;

        public AutoPopulateRegionBehavior(IRegionViewRegistry regionViewRegistry)
        {
            _regionViewRegistry = regionViewRegistry;
        }

        public IRegion Region { get; set; }

        public void Attach()
        {
            foreach (var view in _regionViewRegistry.GetContents(Region.Name))
            {
                Region.Add(view);
            }

            _regionViewRegistry.ContentRegistered += OnContentRegistered;
        }

        private void OnContentRegistered(object sender, ViewRegisteredEventArgs e)
        {
            if (e.RegionName == Region.Name)
            {
                Region.Add(e.GetView());
            }
        }
    }
}
