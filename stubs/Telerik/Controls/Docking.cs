// Stand-in for Telerik UI for WPF (RadDocking), written from the project's callers (parts 012,
// 016, 031, 038, 040): a docking host whose split containers dock around a document host, pane
// groups shown as tabs, panes that can float in their own tool windows, and the panes factory
// that places the panes of a PanesSource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    public enum DockState
    {
        DockedLeft,
        DockedBottom,
        DockedRight,
        DockedTop,
        FloatingDockable,
        FloatingOnly
    }

    /// <summary>
    /// A split container or a pane group: a part of the docking layout.
    /// </summary>
    public interface ISplitItem
    {
        FrameworkElement Control { get; }
    }

    public interface IGeneratedItemsFactory
    {
        RadSplitContainer CreateSplitContainer();

        RadPaneGroup CreatePaneGroup();

        ToolWindow CreateToolWindow();
    }

    public class DefaultGeneratedItemsFactory : IGeneratedItemsFactory
    {
        public virtual RadSplitContainer CreateSplitContainer() => new RadSplitContainer();

        public virtual RadPaneGroup CreatePaneGroup() => new RadPaneGroup();

        public virtual ToolWindow CreateToolWindow() => new ToolWindow();
    }

    /// <summary>
    /// The window a floating split container is shown in.
    /// </summary>
    public class ToolWindow : Window
    {
        public ToolWindow()
        {
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            Width = 300;
            Height = 400;
        }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Hosts split containers docked to its sides (by their InitialPosition) around the
    /// DocumentHost, which fills the rest. Panes made floating are shown in tool windows.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class RadDocking : Control
    {
        public static readonly DependencyProperty DocumentHostProperty = DependencyProperty.Register(
            nameof(DocumentHost), typeof(object), typeof(RadDocking), new PropertyMetadata(null, OnLayoutPropertyChanged));

        public static readonly DependencyProperty PanesSourceProperty = DependencyProperty.Register(
            nameof(PanesSource), typeof(IEnumerable), typeof(RadDocking), new PropertyMetadata(null, OnPanesSourceChanged));

        public static readonly DependencyProperty DockingPanesFactoryProperty = DependencyProperty.Register(
            nameof(DockingPanesFactory), typeof(DockingPanesFactory), typeof(RadDocking), new PropertyMetadata(null));

        private readonly DockPanel _root = new DockPanel { LastChildFill = true };
        private readonly ContentPresenter _documentHostPresenter = new ContentPresenter();
        private readonly List<ToolWindow> _toolWindows = new List<ToolWindow>();
        private readonly Dictionary<object, RadPane> _panesByItem = new Dictionary<object, RadPane>();
        private RadPane _activePane;

        public RadDocking()
        {
            Items.CollectionChanged += OnItemsChanged;
            AddVisualChild(_root);
            AddLogicalChild(_root);
            Loaded += (sender, args) => ShowToolWindows();
        }

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        public object DocumentHost
        {
            get => GetValue(DocumentHostProperty);
            set => SetValue(DocumentHostProperty, value);
        }

        public IEnumerable PanesSource
        {
            get => (IEnumerable)GetValue(PanesSourceProperty);
            set => SetValue(PanesSourceProperty, value);
        }

        public DockingPanesFactory DockingPanesFactory
        {
            get => (DockingPanesFactory)GetValue(DockingPanesFactoryProperty);
            set => SetValue(DockingPanesFactoryProperty, value);
        }

        public IGeneratedItemsFactory GeneratedItemsFactory { get; set; } = new DefaultGeneratedItemsFactory();

        /// <summary>
        /// Every split container and pane group in the layout: docked, in the document host and
        /// floating.
        /// </summary>
        public IEnumerable<ISplitItem> SplitItems
        {
            get
            {
                var roots = Items.OfType<ISplitItem>().ToList();
                if (DocumentHost is ISplitItem host)
                {
                    roots.Add(host);
                }
                roots.AddRange(_toolWindows.Select(w => w.Content).OfType<ISplitItem>());
                return roots.SelectMany(Flatten).ToList();
            }
        }

        /// <summary>
        /// The pane last selected or focused; only it has IsActive set.
        /// </summary>
        public RadPane ActivePane
        {
            // A plain CLR property in this stub, so bindings and property-change notifications
            // never see it change, unlike Telerik, where ActivePane is a dependency property.
            get => _activePane;
            set
            {
                if (_activePane == value)
                {
                    return;
                }
                var previous = _activePane;
                _activePane = value;
                if (previous != null)
                {
                    previous.IsActive = false;
                }
                if (value != null)
                {
                    value.IsActive = true;
                }
            }
        }

        private static IEnumerable<ISplitItem> Flatten(ISplitItem item)
        {
            yield return item;
            if (item is RadSplitContainer container)
            {
                foreach (var child in container.Items.OfType<ISplitItem>().SelectMany(Flatten))
                {
                    yield return child;
                }
            }
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _root;

        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(constraint);
            return _root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override IEnumerator LogicalChildren =>
            (DocumentHost == null ? new object[] { _root } : new[] { _root, DocumentHost }).GetEnumerator();

        private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var docking = (RadDocking)d;
            if (e.OldValue != null)
            {
                docking.RemoveLogicalChild(e.OldValue);
            }
            if (e.NewValue != null)
            {
                docking.AddLogicalChild(e.NewValue);
            }
            docking.RebuildLayout();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildLayout();
        }

        /// <summary>
        /// Docked containers go to their sides in the order of Items; the document host is added
        /// last so it takes the space that is left.
        /// </summary>
        private void RebuildLayout()
        {
            _documentHostPresenter.Content = null;
            _root.Children.Clear();
            foreach (var item in Items.OfType<UIElement>())
            {
                if (item is RadSplitContainer container)
                {
                    DockPanel.SetDock(container, ToDock(container.InitialPosition));
                    if (double.IsNaN(container.Width) && (container.InitialPosition == DockState.DockedLeft || container.InitialPosition == DockState.DockedRight))
                    {
                        // A side container with no width of its own is given 240 here, and no
                        // container can be resized afterwards, whereas Telerik's docked split
                        // containers can be resized by dragging their splitters.
                        container.SetCurrentValue(WidthProperty, 240d);
                    }
                    if (double.IsNaN(container.Height) && (container.InitialPosition == DockState.DockedTop || container.InitialPosition == DockState.DockedBottom))
                    {
                        container.SetCurrentValue(HeightProperty, 180d);
                    }
                }
                _root.Children.Add(item);
            }
            _documentHostPresenter.Content = DocumentHost;
            _root.Children.Add(_documentHostPresenter);
        }

        private static Dock ToDock(DockState state)
        {
            switch (state)
            {
                case DockState.DockedLeft:
                    return Dock.Left;
                case DockState.DockedTop:
                    return Dock.Top;
                case DockState.DockedBottom:
                    return Dock.Bottom;
                default:
                    // FloatingDockable and FloatingOnly also land here, so a split container in
                    // Items whose InitialPosition is floating is docked on the right in this stub,
                    // whereas Telerik shows such a container floating in a tool window.
                    return Dock.Right;
            }
        }

        /// <summary>
        /// Shows a floating split container in a tool window, at once if the docking is loaded,
        /// else when it loads.
        /// </summary>
        internal void AddFloating(RadSplitContainer container)
        {
            var window = GeneratedItemsFactory.CreateToolWindow();
            window.Content = container;
            window.Closed += (sender, args) =>
            {
                _toolWindows.Remove(window);
                window.Content = null;
            };
            _toolWindows.Add(window);
            if (IsLoaded)
            {
                ShowToolWindow(window);
            }
        }

        private void ShowToolWindows()
        {
            foreach (var window in _toolWindows.Where(w => !w.IsVisible).ToList())
            {
                ShowToolWindow(window);
            }
        }

        private void ShowToolWindow(ToolWindow window)
        {
            var owner = Window.GetWindow(this);
            if (owner != null && owner != window)
            {
                window.Owner = owner;
            }
            window.Show();
        }

        private static void OnPanesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var docking = (RadDocking)d;
            if (e.OldValue is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= docking.OnPanesSourceCollectionChanged;
            }
            foreach (var pane in docking._panesByItem.Values.ToList())
            {
                docking.PanesFactory.RemovePane(pane);
            }
            docking._panesByItem.Clear();
            if (e.NewValue is IEnumerable newSource)
            {
                docking.AddPanes(newSource);
                if (newSource is INotifyCollectionChanged observable)
                {
                    observable.CollectionChanged += docking.OnPanesSourceCollectionChanged;
                }
            }
        }

        private DockingPanesFactory PanesFactory => DockingPanesFactory ?? (DockingPanesFactory = new DockingPanesFactory());

        private void OnPanesSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var pair in _panesByItem.ToList())
                {
                    PanesFactory.RemovePane(pair.Value);
                }
                _panesByItem.Clear();
                AddPanes(PanesSource);
                return;
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (_panesByItem.TryGetValue(item, out var pane))
                    {
                        _panesByItem.Remove(item);
                        PanesFactory.RemovePane(pane);
                    }
                }
            }
            if (e.NewItems != null)
            {
                AddPanes(e.NewItems);
            }
        }

        private void AddPanes(IEnumerable items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                if (_panesByItem.ContainsKey(item))
                {
                    continue;
                }
                var pane = PanesFactory.CreatePaneForItem(item);
                _panesByItem[item] = pane;
                PanesFactory.AddPane(this, pane);
            }
        }

        /// <summary>
        /// The document host's first pane group, made when the docking has none yet.
        /// </summary>
        internal RadPaneGroup GetDocumentHostGroup()
        {
            if (!(DocumentHost is RadSplitContainer host))
            {
                host = GeneratedItemsFactory.CreateSplitContainer();
                DocumentHost = host;
            }
            var group = Flatten(host).OfType<RadPaneGroup>().FirstOrDefault();
            if (group == null)
            {
                group = GeneratedItemsFactory.CreatePaneGroup();
                host.Items.Add(group);
            }
            return group;
        }
    }

    /// <summary>
    /// Holds pane groups (or further split containers) side by side; empty ones collapse.
    /// </summary>
    public class RadSplitContainer : ItemsControl, ISplitItem
    {
        public static readonly DependencyProperty InitialPositionProperty = DependencyProperty.Register(
            nameof(InitialPosition), typeof(DockState), typeof(RadSplitContainer), new PropertyMetadata(DockState.DockedRight));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            nameof(Orientation), typeof(Orientation), typeof(RadSplitContainer),
            new PropertyMetadata(Orientation.Horizontal, OnOrientationChanged));

        public RadSplitContainer()
        {
            ApplyOrientation();
        }

        public DockState InitialPosition
        {
            get => (DockState)GetValue(InitialPositionProperty);
            set => SetValue(InitialPositionProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public FrameworkElement Control => this;

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadSplitContainer)d).ApplyOrientation();
        }

        private void ApplyOrientation()
        {
            // A single-row or single-column UniformGrid gives every child an equal share with no
            // splitters between them, whereas Telerik's split container lets the user resize its
            // children by dragging splitters.
            var panel = new FrameworkElementFactory(typeof(UniformGrid));
            panel.SetValue(Orientation == Orientation.Horizontal ? UniformGrid.RowsProperty : UniformGrid.ColumnsProperty, 1);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        protected override bool IsItemItsOwnContainerOverride(object item) => item is UIElement;

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateVisibility();
        }

        internal void UpdateVisibility()
        {
            var hasPanes = Items.OfType<UIElement>().Any(child => child.Visibility == Visibility.Visible);
            Visibility = hasPanes ? Visibility.Visible : Visibility.Collapsed;
            (ItemsControlFromItemContainer(this) as RadSplitContainer ?? LogicalTreeHelper.GetParent(this) as RadSplitContainer)?.UpdateVisibility();
        }
    }

    /// <summary>
    /// Panes shown as tabs; a group without panes collapses.
    /// </summary>
    public class RadPaneGroup : TabControl, ISplitItem
    {
        public RadPaneGroup()
        {
            Visibility = Visibility.Collapsed;
        }

        public FrameworkElement Control => this;

        protected override DependencyObject GetContainerForItemOverride() => new RadPane();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadPane;

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            Visibility = Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
            (ItemsControlFromItemContainer(this) as RadSplitContainer ?? LogicalTreeHelper.GetParent(this) as RadSplitContainer)?.UpdateVisibility();
        }
    }

    /// <summary>
    /// A pane: a tab of a pane group. It becomes the docking's active pane when selected or
    /// focused, and can be moved into a floating tool window.
    /// </summary>
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(RadPane), new PropertyMetadata(false, OnIsActivePropertyChanged));

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public bool IsFloating { get; private set; }

        public bool IsDockable { get; private set; } = true;

        public RadPaneGroup PaneGroup => ItemsControl.ItemsControlFromItemContainer(this) as RadPaneGroup ?? LogicalTreeHelper.GetParent(this) as RadPaneGroup;

        private static void OnIsActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadPane)d).OnIsActiveChanged();
        }

        protected virtual void OnIsActiveChanged()
        {
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            Activate();
        }

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Activate();
        }

        private void Activate()
        {
            var docking = FindDocking();
            if (docking != null)
            {
                docking.ActivePane = this;
            }
            else
            {
                IsActive = true;
            }
        }

        public void MakeFloatingDockable()
        {
            MakeFloating(DockState.FloatingDockable);
        }

        public void MakeFloatingOnly()
        {
            MakeFloating(DockState.FloatingOnly);
        }

        /// <summary>
        /// Moves the pane out of its group into a new floating split container of the docking.
        /// </summary>
        private void MakeFloating(DockState state)
        {
            var docking = FindDocking();
            var factory = docking?.GeneratedItemsFactory ?? new DefaultGeneratedItemsFactory();

            PaneGroup?.Items.Remove(this);
            var group = factory.CreatePaneGroup();
            group.Items.Add(this);
            var container = factory.CreateSplitContainer();
            container.InitialPosition = state;
            container.Items.Add(group);

            IsFloating = true;
            IsDockable = state == DockState.FloatingDockable;
            docking?.AddFloating(container);
        }

        private RadDocking FindDocking()
        {
            DependencyObject current = this;
            while (current != null && !(current is RadDocking))
            {
                current = LogicalTreeHelper.GetParent(current)
                    ?? (current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(current) : null);
                if (current is ToolWindow window)
                {
                    current = window.Owner;
                }
            }
            return current as RadDocking;
        }
    }

    public class RadDocumentPane : RadPane
    {
    }

    /// <summary>
    /// Makes the panes for the items of a RadDocking's PanesSource and places them. By default an
    /// item that is a RadPane is its own pane, and panes go to the document host.
    /// </summary>
    public class DockingPanesFactory
    {
        protected internal virtual RadPane CreatePaneForItem(object item)
        {
            return item as RadPane ?? new RadPane { Content = item, DataContext = item };
        }

        protected internal virtual void AddPane(RadDocking radDocking, RadPane pane)
        {
            if (pane.PaneGroup != null)
            {
                return;
            }
            radDocking.GetDocumentHostGroup().Items.Add(pane);
        }

        protected internal virtual void RemovePane(RadPane pane)
        {
            pane.PaneGroup?.Items.Remove(pane);
        }
    }
}
