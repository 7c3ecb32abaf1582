/*
 * Drives the frame-line commands for the grid cells of the navigator's selected markers. The four
 * per-side commands and the All/None commands each build a change command and publish it as a
 * RunUndoRedoCommandEvent. All and None carry _defaultThickness, which the thickness command sets
 * and a document switch resets. When the selection or the focused component changes, the service
 * reads the grid component settings and publishes one FrameLineEventArgs (or null) per side
 * through PublishNewSettingsValue. It then re-raises CanExecuteChanged on every command. Every
 * command except thickness is enabled whenever at least one marker controller is selected.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.Command.ComponentSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Service
{
	public class TextBoxFrameService : OperateOnMarkerLineByLineServiceBase, ITextBoxFrameService, IMarkerSettingsService
	{
		/// <summary>
		/// Thickness used only by the All/None changes. As a decimal it starts at 0 until
		/// DocumentChanged or Thickness_Changed first runs, and it becomes 0.25 on a document
		/// switch or when a thickness without a value arrives.
		/// </summary>
		private decimal _defaultThickness;
		private readonly DelegateCommand _changeFrameAll;
		private readonly DelegateCommand _changeFrameNone;
		private readonly StructDelegateCommand<FrameLineEventArgs> _changeFrameTop;
		private readonly StructDelegateCommand<FrameLineEventArgs> _changeFrameLeft;
		private readonly StructDelegateCommand<FrameLineEventArgs> _changeFrameRight;
		private readonly StructDelegateCommand<FrameLineEventArgs> _changeFrameBottom;
		private readonly DelegateCommand<LineThickness> _changeFrameThicknessCommand;

		public TextBoxFrameService(IEventAggregator eventAggregator) : base(eventAggregator)
		{
			_changeFrameAll = new DelegateCommand(OnChangeFrameAll, CanChangeFrameAllOrNone);
			_changeFrameNone = new DelegateCommand(OnChangeFrameNone, CanChangeFrameAllOrNone);
			_changeFrameTop = new StructDelegateCommand<FrameLineEventArgs>(OnChangeFrameTop, CanChangeFrame);
			_changeFrameLeft = new StructDelegateCommand<FrameLineEventArgs>(OnChangeFrameLeft, CanChangeFrame);
			_changeFrameRight = new StructDelegateCommand<FrameLineEventArgs>(OnChangeFrameRight, CanChangeFrame);
			_changeFrameBottom = new StructDelegateCommand<FrameLineEventArgs>(OnChangeFrameBottom, CanChangeFrame);
			// This command only records the thickness for later All/None changes; it publishes no
			// change command itself.
			_changeFrameThicknessCommand = new DelegateCommand<LineThickness>(Thickness_Changed);
			eventAggregator.GetEvent<SelectedMarkingDocumentEvent>()?.Subscribe(DocumentChanged);
		}

		private void DocumentChanged(IMarkingDocument document)
		{
			_defaultThickness = 0.25m;
		}

		private void Thickness_Changed(LineThickness thickness)
		{
			_defaultThickness = thickness.Value ?? 0.25m;
		}

		/// <summary>
		/// The frame-line argument is ignored, so all four side commands share one selection rule.
		/// </summary>
		private bool CanChangeFrame(FrameLineEventArgs? e)
		{
			lock (Locker)
			{
				return IsSelectedDocument();
			}
		}

		private bool CanChangeFrameAllOrNone()
		{
			lock (Locker)
			{
				return IsSelectedDocument();
			}
		}

		private bool IsSelectedDocument()
		{
			// The lock is re-entered when called from CanChangeFrame, which works because C# lock
			// is reentrant for the same thread.
			lock (Locker)
			{
				return NavigatorViewModel?.SelectedMarkerControllers?.Count > 0;
			}
		}

		private void OnChangeFrameTop(FrameLineEventArgs? e)
		{
			// A null argument or an active ReloadMode publishes nothing; the four side handlers
			// differ only in the change command type they create.
			if (e == null || ReloadMode)
			{
				return;
			}

			var changeCommand = new ChangeFrameTop(NavigatorViewModel, e, this, EventAggregator);
			EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCommand);
		}

		private void OnChangeFrameBottom(FrameLineEventArgs? e)
		{
			if (e == null || ReloadMode)
			{
				return;
			}

			var changeCommand = new ChangeFrameBottom(NavigatorViewModel, e, this, EventAggregator);
			EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCommand);
		}

		private void OnChangeFrameLeft(FrameLineEventArgs? e)
		{
			if (e == null || ReloadMode)
			{
				return;
			}

			var changeCommand = new ChangeFrameLeft(NavigatorViewModel, e, this, EventAggregator);
			EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCommand);
		}

		private void OnChangeFrameRight(FrameLineEventArgs? e)
		{
			if (e == null || ReloadMode)
			{
				return;
			}

			var changeCommand = new ChangeFrameRight(NavigatorViewModel, e, this, EventAggregator);
			EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCommand);
		}

		private void ChangeFrame(Frame frame)
		{
			// The current _defaultThickness is read at the time of the call, so a later thickness
			// change does not alter a command already published.
			var changeCommand = new ChangeFrame(NavigatorViewModel, frame,
				_defaultThickness, this, EventAggregator);
			EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCommand);
		}

		protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
		{
			// As in the other marker services, commands are re-evaluated only when the selected
			// state actually differs between the old and new view model.
			if (isPreviousSelected == IsSelectedDocument())
			{
				return;
			}

			EvaluateCanExecuteChanges();
		}

		private void EvaluateCanExecuteChanges()
		{
			// Raises all seven commands so every bound control re-queries its enabled state.
			ChangeFrameTop.RaiseCanExecuteChanged();
			ChangeFrameLeft.RaiseCanExecuteChanged();
			ChangeFrameRight.RaiseCanExecuteChanged();
			ChangeFrameBottom.RaiseCanExecuteChanged();
			ChangeFrameAll.RaiseCanExecuteChanged();
			ChangeFrameNone.RaiseCanExecuteChanged();
			ChangeFrameThicknessCommand.RaiseCanExecuteChanged();
		}

		protected override void SelectedMarkerChanged()
		{
			var selectedMarkerControllers = NavigatorViewModel.SelectedMarkerControllers;
			// Flattens the component settings of every selected view model, with a null view model
			// contributing an empty list, and keeps only grid settings.
			var gridComponentSettingsList = selectedMarkerControllers?.Select(e => e.ViewModel)
				.SelectMany(e => (e?.GetComponentsSettings() ?? new List<IComponentSettings>()))
				.OfType<IGridComponentSettings>().ToList();
			// With no grid settings, no side values are published, but the commands are still
			// re-evaluated below.
			if (gridComponentSettingsList?.Count > 0)
			{
				var first = gridComponentSettingsList.First();
				// For each side, when every cell has the same line Type as the first, the first
				// cell's type and thickness are published; otherwise null is published. For
				// example, top types A, A and B give null for Top. Thickness is not compared, only
				// Type.
				PublishNewSettingsValue(gridComponentSettingsList.All(e => e.CellFeatures.Top.Type == first.CellFeatures.Top.Type) ? GetFrameLineArgs(FrameSide.Top, first.CellFeatures.Top) : null);
				PublishNewSettingsValue(gridComponentSettingsList.All(e => e.CellFeatures.Bottom.Type == first.CellFeatures.Bottom.Type) ? GetFrameLineArgs(FrameSide.Bottom, first.CellFeatures.Bottom) : null);
				PublishNewSettingsValue(gridComponentSettingsList.All(e => e.CellFeatures.Left.Type == first.CellFeatures.Left.Type) ? GetFrameLineArgs(FrameSide.Left, first.CellFeatures.Left) : null);
				PublishNewSettingsValue(gridComponentSettingsList.All(e => e.CellFeatures.Right.Type == first.CellFeatures.Right.Type) ? GetFrameLineArgs(FrameSide.Right, first.CellFeatures.Right) : null);
			}

			EvaluateCanExecuteChanges();
		}

		private static FrameLineEventArgs? GetFrameLineArgs(FrameSide frameSide, ICellSideFeatures cellFeature)
		{
			return new FrameLineEventArgs(frameSide, cellFeature.Type, cellFeature.Thickness);
		}

		protected override void FocusedTextBox(ITextBoxComponentViewModel component)
		{
			// A focused text box takes the grid path, so its frame lines are shown in the same
			// way.
			FocusedGridComponent(component);
		}

		protected override void FocusedGridComponent(IGridComponentViewModel component)
		{
			var gridComponentSettings = component.Settings as IGridComponentSettings;
			// Components without grid settings return before the commands are re-evaluated.
			if (gridComponentSettings == null)
			{
				return;
			}

			// Top and Left always come from the focused cell itself, because a merged range starts
			// there.
			PublishNewSettingsValue(GetFrameLineArgs(FrameSide.Top, gridComponentSettings.CellFeatures.Top));
			if (gridComponentSettings.RowSpan > 1)
			{
				// For a vertical merge, the bottom line comes from the range's last row. For
				// example, Row 2 with RowSpan 3 looks up the cell at row 4 in the same Col and
				// Area. Single requires exactly one such cell.
				var lastVerticalMerge = component.MarkerViewModel.GetComponentsSettings()
					.OfType<IGridComponentSettings>().Single(e =>
						e.Col == gridComponentSettings.Col && e.Row == gridComponentSettings.Row + gridComponentSettings.RowSpan - 1 &&
						e.Area == gridComponentSettings.Area);
				PublishNewSettingsValue(GetFrameLineArgs(FrameSide.Bottom, lastVerticalMerge.CellFeatures.Bottom));
			}
			else
			{
				PublishNewSettingsValue(GetFrameLineArgs(FrameSide.Bottom, gridComponentSettings.CellFeatures.Bottom));
			}

			PublishNewSettingsValue(GetFrameLineArgs(FrameSide.Left, gridComponentSettings.CellFeatures.Left));
			if (gridComponentSettings.ColSpan > 1)
			{
				// For a horizontal merge, the right line comes from the last column. For example,
				// Col 1 with ColSpan 2 looks up Col 2 in the same Row and Area.
				var last = component.MarkerViewModel.GetComponentsSettings()
					.OfType<IGridComponentSettings>().Single(e =>
						e.Row == gridComponentSettings.Row && e.Col == gridComponentSettings.Col + gridComponentSettings.ColSpan - 1 &&
						e.Area == gridComponentSettings.Area);
				PublishNewSettingsValue(GetFrameLineArgs(FrameSide.Right, last.CellFeatures.Right));
			}
			else
			{
				PublishNewSettingsValue(GetFrameLineArgs(FrameSide.Right, gridComponentSettings.CellFeatures.Right));
			}

			EvaluateCanExecuteChanges();
		}

		public DelegateCommand ChangeFrameNone => _changeFrameNone;

		public DelegateCommand ChangeFrameAll => _changeFrameAll;

		public StructDelegateCommand<FrameLineEventArgs> ChangeFrameTop => _changeFrameTop;

		public StructDelegateCommand<FrameLineEventArgs> ChangeFrameLeft => _changeFrameLeft;

		public StructDelegateCommand<FrameLineEventArgs> ChangeFrameRight => _changeFrameRight;

		public StructDelegateCommand<FrameLineEventArgs> ChangeFrameBottom => _changeFrameBottom;

		public DelegateCommand<LineThickness> ChangeFrameThicknessCommand => _changeFrameThicknessCommand;

		/// <summary>
		/// All and None differ only in the Frame value passed to ChangeFrame.
		/// </summary>
		private void OnChangeFrameAll()
		{
			ChangeFrame(Frame.All);
		}

		private void OnChangeFrameNone()
		{
			ChangeFrame(Frame.None);
		}
	}
}
