// Stand-in for Telerik UI for WPF (RadGridView), written from the project's callers (parts 012 and
// 034): a grid whose columns read their cells through DataMemberBinding, rows that raise
// RowLoaded, and the column sort and filter descriptors that drive its QueryableCollectionView.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class BaseItemsControl : ItemsControl
    {
    }

    /// <summary>
    /// A row container of an items control: the data item it shows.
    /// </summary>
    public class RadRowItem : Control
    {
        public object Item { get; internal set; }
    }

    public class GridViewColumn : FrameworkContentElement
    {
        private string _uniqueName;
        private ColumnFilterDescriptor _columnFilterDescriptor;

        public object Header { get; set; }

        public virtual string UniqueName
        {
            get => _uniqueName;
            set => _uniqueName = value;
        }

        public GridViewDataControl DataControl { get; internal set; }

        /// <summary>
        /// The column's own filter; it joins the grid's FilterDescriptors while it is active.
        /// </summary>
        public IColumnFilterDescriptor ColumnFilterDescriptor =>
            _columnFilterDescriptor ?? (_columnFilterDescriptor = new ColumnFilterDescriptor(this));

        /// <summary>
        /// The value of this column's cell for a data item.
        /// </summary>
        public virtual object GetCellValue(object item) => null;

        /// <summary>
        /// Every cell is a bare TextBlock, and a base column shows an empty one; RadGridView
        /// instead builds a GridViewCell container for each cell, which honours the column's
        /// CellTemplate and editing.
        /// </summary>
        internal virtual FrameworkElement CreateCellElement(object item) => new TextBlock();
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }

        /// <summary>
        /// Unless set, the path of DataMemberBinding.
        /// </summary>
        public override string UniqueName
        {
            get => base.UniqueName ?? DataMemberBinding?.Path?.Path;
            set => base.UniqueName = value;
        }

        public override object GetCellValue(object item) => PropertyPathValue.Get(item, DataMemberBinding?.Path?.Path);

        internal override FrameworkElement CreateCellElement(object item)
        {
            var cell = new TextBlock { Margin = new Thickness(4, 1, 4, 1), DataContext = item };
            if (DataMemberBinding != null)
            {
                cell.SetBinding(TextBlock.TextProperty, DataMemberBinding);
            }
            return cell;
        }
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        private readonly GridViewDataControl _owner;

        internal GridViewColumnCollection(GridViewDataControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, GridViewColumn item)
        {
            base.InsertItem(index, item);
            item.DataControl = _owner;
        }

        protected override void SetItem(int index, GridViewColumn item)
        {
            this[index].DataControl = null;
            base.SetItem(index, item);
            item.DataControl = _owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].DataControl = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var column in this)
            {
                column.DataControl = null;
            }
            base.ClearItems();
        }
    }

    public class RadGridView : GridViewDataControl
    {
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// The grid: a header row of column headers over one GridViewRow per item. It shows its items
    /// through a QueryableCollectionView (any other source is wrapped in one), whose descriptors
    /// are the grid's SortDescriptors and FilterDescriptors.
    /// </summary>
    public class GridViewDataControl : BaseItemsControl
    {
        private readonly Grid _headerRow = new Grid();
        private readonly HashSet<GridViewRow> _rows = new HashSet<GridViewRow>();
        private QueryableCollectionView _unboundView;

        /// <summary>
        /// The rows sit in an ItemsPresenter inside a ScrollViewer and use the ItemsControl's
        /// default panel, so a row container is built for every item; RadGridView virtualizes its
        /// rows by default.
        /// </summary>
        static GridViewDataControl()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(ContentPresenter), "PART_Header");
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer));
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            root.AppendChild(header);
            root.AppendChild(scrollViewer);
            var template = new ControlTemplate(typeof(GridViewDataControl)) { VisualTree = root };
            template.Seal();
            TemplateProperty.OverrideMetadata(typeof(GridViewDataControl), new FrameworkPropertyMetadata(template));
        }

        public GridViewDataControl()
        {
            Columns = new GridViewColumnCollection(this);
            Columns.CollectionChanged += (sender, args) => RebuildColumns();
            Grid.SetIsSharedSizeScope(this, true);
        }

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public GridViewColumnCollection Columns { get; }

        /// <summary>
        /// Both descriptor collections belong to whichever view is current. Descriptors added
        /// before ItemsSource is set stay on the empty unbound view and are not carried over to the
        /// view that replaces it. RadGridView keeps its own SortDescriptors and FilterDescriptors
        /// across a change of ItemsSource.
        /// </summary>
        public SortDescriptorCollection SortDescriptors => View.SortDescriptors;

        public CompositeFilterDescriptorCollection FilterDescriptors => View.FilterDescriptors;

        private QueryableCollectionView View =>
            ItemsSource as QueryableCollectionView ?? (_unboundView ?? (_unboundView = new QueryableCollectionView(new object[0])));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_Header") is ContentPresenter header)
            {
                header.Content = _headerRow;
            }
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // A plain source is swapped for a QueryableCollectionView that wraps it, so reading
            // ItemsSource back returns the wrapper; RadGridView keeps ItemsSource as given and
            // exposes its view through Items. Setting the wrapper runs this method again, and the
            // wrapper then passes the type check, so the swap happens once.
            if (newValue != null && !(newValue is QueryableCollectionView))
            {
                SetCurrentValue(ItemsSourceProperty, new QueryableCollectionView(newValue));
            }
        }

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is GridViewRow;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is GridViewRow row)
            {
                row.Item = item;
                row.DataContext = item;
                row.BuildCells(Columns);
                _rows.Add(row);
                RowLoaded?.Invoke(this, new RowLoadedEventArgs(row));
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            if (element is GridViewRow row)
            {
                _rows.Remove(row);
            }
        }

        private void RebuildColumns()
        {
            _headerRow.Children.Clear();
            _headerRow.ColumnDefinitions.Clear();
            for (var i = 0; i < Columns.Count; i++)
            {
                _headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Column" + i });
                // Headers are plain ContentPresenters with no click handling, so clicking one
                // neither sorts nor opens a filter popup as RadGridView's column headers do.
                var header = new ContentPresenter { Content = Columns[i].Header, Margin = new Thickness(4, 2, 4, 2) };
                Grid.SetColumn(header, i);
                _headerRow.Children.Add(header);
            }
            foreach (var row in _rows)
            {
                row.BuildCells(Columns);
            }
        }
    }

    public class GridViewRowItem : RadRowItem
    {
    }

    /// <summary>
    /// One data row: a cell per column, sized with the header row through shared size groups.
    /// </summary>
    public class GridViewRow : GridViewRowItem
    {
        private readonly Grid _cells = new Grid();

        public GridViewRow()
        {
            AddVisualChild(_cells);
            AddLogicalChild(_cells);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _cells;

        protected override System.Collections.IEnumerator LogicalChildren => new[] { _cells }.GetEnumerator();

        protected override Size MeasureOverride(Size constraint)
        {
            _cells.Measure(constraint);
            return _cells.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _cells.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        internal void BuildCells(IList<GridViewColumn> columns)
        {
            _cells.Children.Clear();
            _cells.ColumnDefinitions.Clear();
            for (var i = 0; i < columns.Count; i++)
            {
                _cells.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Column" + i });
                var cell = columns[i].CreateCellElement(Item);
                Grid.SetColumn(cell, i);
                _cells.Children.Add(cell);
            }
        }
    }

    public class GridViewRowItemEventArgs : EventArgs
    {
        public GridViewRowItemEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }
    }

    public class RowLoadedEventArgs : GridViewRowItemEventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row) : base(row)
        {
        }
    }

    /// <summary>
    /// Orders the items by a column's cell values.
    /// </summary>
    public class ColumnSortDescriptor : ISortDescriptor
    {
        private GridViewColumn _column;
        private ListSortDirection _sortDirection;

        public event PropertyChangedEventHandler PropertyChanged;

        public GridViewColumn Column
        {
            get => _column;
            set
            {
                _column = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Column)));
            }
        }

        public ListSortDirection SortDirection
        {
            get => _sortDirection;
            set
            {
                _sortDirection = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SortDirection)));
            }
        }

        public object GetSortKey(object item) => Column?.GetCellValue(item);
    }

    public interface IDistinctValuesFilterDescriptor
    {
        IEnumerable<object> DistinctValues { get; }

        void AddDistinctValue(object value);

        bool IsActive { get; }
    }

    public interface IFieldFilterDescriptor
    {
        OperatorValueFilterDescriptorBase Filter1 { get; }

        OperatorValueFilterDescriptorBase Filter2 { get; }

        FilterCompositionLogicalOperator LogicalOperator { get; set; }

        bool IsActive { get; }
    }

    public interface IColumnFilterDescriptor : IFilterDescriptor
    {
        GridViewColumn Column { get; }

        IDistinctValuesFilterDescriptor DistinctFilter { get; }

        IFieldFilterDescriptor FieldFilter { get; }

        bool IsActive { get; }
    }

    /// <summary>
    /// A column's filter: the cell value must be one of the distinct values (when any are chosen)
    /// and pass the field filter (when it is active). It adds itself to the grid's
    /// FilterDescriptors when it becomes active and leaves when it stops being so; taken out of
    /// them by someone else, it clears itself.
    /// </summary>
    public class ColumnFilterDescriptor : IColumnFilterDescriptor, IRemovedFromCollectionAware
    {
        private readonly DistinctValuesFilterDescriptor _distinctFilter = new DistinctValuesFilterDescriptor();
        private readonly FieldFilterDescriptor _fieldFilter = new FieldFilterDescriptor();
        private bool _clearing;

        public ColumnFilterDescriptor(GridViewColumn column)
        {
            Column = column;
            _distinctFilter.Changed += OnPartChanged;
            _fieldFilter.Changed += OnPartChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public GridViewColumn Column { get; }

        public IDistinctValuesFilterDescriptor DistinctFilter => _distinctFilter;

        public IFieldFilterDescriptor FieldFilter => _fieldFilter;

        public bool IsActive => _distinctFilter.IsActive || _fieldFilter.IsActive;

        public bool SatisfiesFilter(object dataItem)
        {
            var value = Column.GetCellValue(dataItem);
            return (!_distinctFilter.IsActive || _distinctFilter.Satisfies(value))
                && (!_fieldFilter.IsActive || _fieldFilter.Satisfies(value));
        }

        void IRemovedFromCollectionAware.OnRemovedFromCollection()
        {
            if (!IsActive)
            {
                return;
            }
            _clearing = true;
            _distinctFilter.Clear();
            _fieldFilter.Clear();
            _clearing = false;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsActive)));
        }

        private void OnPartChanged(object sender, EventArgs e)
        {
            if (_clearing)
            {
                return;
            }
            var descriptors = Column.DataControl?.FilterDescriptors;
            if (descriptors != null)
            {
                if (IsActive && !descriptors.Contains(this))
                {
                    descriptors.Add(this);
                }
                else if (!IsActive && descriptors.Contains(this))
                {
                    descriptors.Remove(this);
                }
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsActive)));
        }
    }

    internal class DistinctValuesFilterDescriptor : IDistinctValuesFilterDescriptor
    {
        private readonly List<object> _values = new List<object>();

        public event EventHandler Changed;

        public IEnumerable<object> DistinctValues => _values.AsReadOnly();

        public bool IsActive => _values.Count > 0;

        public void AddDistinctValue(object value)
        {
            if (_values.Contains(value))
            {
                return;
            }
            _values.Add(value);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public bool Satisfies(object value) => _values.Any(v => Equals(v, value));

        public void Clear()
        {
            _values.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    internal class FieldFilterDescriptor : IFieldFilterDescriptor
    {
        private FilterCompositionLogicalOperator _logicalOperator;

        public FieldFilterDescriptor()
        {
            Filter1.PropertyChanged += (sender, args) => Changed?.Invoke(this, EventArgs.Empty);
            Filter2.PropertyChanged += (sender, args) => Changed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Changed;

        public OperatorValueFilterDescriptorBase Filter1 { get; } = new OperatorValueFilterDescriptorBase();

        public OperatorValueFilterDescriptorBase Filter2 { get; } = new OperatorValueFilterDescriptorBase();

        public FilterCompositionLogicalOperator LogicalOperator
        {
            get => _logicalOperator;
            set
            {
                if (_logicalOperator == value)
                {
                    return;
                }
                _logicalOperator = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsActive => Filter1.IsActive || Filter2.IsActive;

        /// <summary>
        /// With one active filter, that filter decides; with both, they are joined by
        /// LogicalOperator.
        /// </summary>
        public bool Satisfies(object value)
        {
            if (!Filter2.IsActive)
            {
                return Filter1.Satisfies(value);
            }
            if (!Filter1.IsActive)
            {
                return Filter2.Satisfies(value);
            }
            return LogicalOperator == FilterCompositionLogicalOperator.And
                ? Filter1.Satisfies(value) && Filter2.Satisfies(value)
                : Filter1.Satisfies(value) || Filter2.Satisfies(value);
        }

        public void Clear()
        {
            Filter1.Clear();
            Filter2.Clear();
            LogicalOperator = FilterCompositionLogicalOperator.And;
        }
    }
}
