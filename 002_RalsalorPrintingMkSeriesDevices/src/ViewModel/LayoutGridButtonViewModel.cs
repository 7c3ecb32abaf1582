/*
 * Backs one button of a layout grid. Its position, span and locus are copied from the grid
 * component settings it wraps. Its visual content comes from the first content generator that
 * supports those settings. Row, column, span, content and selection changes raise property
 * notifications for a bound view. Selecting calls back the owner's selection action, and mouse
 * enter hands this button to the hover action.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Ralsalor.Core.Extensions;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Services.CellContentGenerators;
using Microsoft.Practices.Prism.ViewModel;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
	public class LayoutGridButtonViewModel : NotificationObject, ILayoutGridButtonViewModel
	{
		/// <summary>
		/// Called after every IsSelected assignment, even when the value does not change.
		/// </summary>
		private readonly Action _selectionChanged;
		private bool _isSelected;
		private int _row;
		private int _column;
		private int _rowSpan;
		private int _columnSpan;
		private FrameworkElement _content;
		private bool _isSelectable;

		/// <summary>
		/// Locus is get-only, so only the constructor sets it; the other positional values can be
		/// changed later through their setters.
		/// </summary>
		public LayoutGridButtonViewModel(ICellContentGenerator[] cellContentGenerators, IGridComponentSettings gridComponentSettings,  string backgroundColorCode, Action<ILayoutGridButtonViewModel> hoveredCellChangedAction, Action selectionChanged)
		{
			_selectionChanged = selectionChanged;
			Locus = gridComponentSettings.Locus;
			Row = gridComponentSettings.Row;
			Column = gridComponentSettings.Col;
			RowSpan = gridComponentSettings.RowSpan;
			ColumnSpan = gridComponentSettings.ColSpan;
			GridComponentSettings = gridComponentSettings;
			IsValid = true;
			// Generators are tried in array order and the first whose IsSupported is true builds
			// the content; if none supports the settings, Content stays null.
			Content =  cellContentGenerators.FirstOrDefault(x => x.IsSupported(gridComponentSettings))?.GenerateContent(gridComponentSettings);
			HoveredCellChangedAction = hoveredCellChangedAction;
			// Either of the two listed color codes selects the first background string; any other
			// code, including null, selects the second.
			BackgroundColor = backgroundColorCode == ColorCodes.Ral9011 || backgroundColorCode == ColorCodes.Ral9010 ? "#22888888" : "#55ffffff";
			IsSelectable = true;
		}

		public IGridComponentSettings GridComponentSettings { get; set; }

		public int Row
		{
			get { return _row; }
			set
			{
				_row = value;
				RaisePropertyChanged(() => Row);
			}
		}

		public int Column
		{
			get { return _column; }
			set
			{
				_column = value;
				RaisePropertyChanged(() => Column);
			}
		}

		public int RowSpan
		{
			get { return _rowSpan; }
			set
			{
				_rowSpan = value;
				RaisePropertyChanged(() => RowSpan);
			}
		}

		public int ColumnSpan
		{
			get { return _columnSpan; }
			set
			{
				_columnSpan = value;
				RaisePropertyChanged(() => ColumnSpan);
			}
		}

		public int Locus { get; }

		public FrameworkElement Content
		{
			get { return _content; }
			set
			{
				_content = value;
				RaisePropertyChanged(() => Content);
			}
		}

		public bool IsValid { get; set; }

		public bool IsMouseOver { get; set; }

		public bool IsSelectable
		{
			get { return _isSelectable; }
			set
			{
				_isSelectable = value;
				RaisePropertyChanged(() => IsSelectable);
			}
		}

		/// <summary>
		/// The setter notifies the view before invoking the selection action, so the action sees
		/// the new value. Because the action is invoked directly, the selectionChanged passed to
		/// the constructor must not be null.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				RaisePropertyChanged(() => IsSelected);
				_selectionChanged();
			}
		}

		public string BackgroundColor { get; set; }

		public Action<ILayoutGridButtonViewModel> HoveredCellChangedAction { get; set; }

		/// <summary>
		/// With no hover action set, mouse enter does nothing.
		/// </summary>
		public void OnMouseEnter(object sender, MouseEventArgs mouseEventArgs)
		{
			HoveredCellChangedAction?.Invoke(this);
		}
	}
}
