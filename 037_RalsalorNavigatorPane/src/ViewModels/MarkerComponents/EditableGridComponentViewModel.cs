/*
 * Backs an editable text cell in a marker grid. The bound Text reads and writes the component
 * model's Value and asks the owning marker view model to refresh, while caret position, fixed
 * state and selection are kept for the view. User edits come back through TextChanged, which wraps
 * the textbox change list with the previous and current text into a TextChangedCommand and
 * publishes it as an undo history entry. Programmatic changes go through SetText or
 * SetTextNoHistory, and the second one produces no history entry. Commands for line breaks, fixing
 * the text and showing properties publish events through the event aggregator, and
 * DetermineEditAlignment maps alignment and rotation to a horizontal alignment for the edit box.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Helpers;
using Ralsalor.NavigatorPane.MarkerComponents;
using Ralsalor.Core.Events;
using Norbeza.Resources;
using Orientation = Ralsalor.Core.MarkerComponents.Orientation;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    /// <summary>
    /// Subclasses supply StartEdit; everything else about editing, history and alignment is shared
    /// here.
    /// </summary>
    public abstract class EditableGridComponentViewModel : GridComponentViewModel, IEditableGridComponentViewModel
    {
        private readonly IComponentDataSourceService _componentDataSourceService;
        private readonly Func<ISetFixedTextCommand> _createSetFixedTextCommand;
        /// <summary>
        /// Model.Value as it was at the start of the latest SetTextInternal call, even when that
        /// call changed nothing; TextChanged reports it as the text before the edit.
        /// </summary>
        private string _oldText;
        /// <summary>
        /// -1 means no caret position has been set yet; Refresh replaces it with the end of the
        /// text.
        /// </summary>
        private int _caretIndex;
        private bool _isFixed;
        private Selection _selection;
        private readonly DelegateCommand _breakLineCommand;
        private readonly DelegateCommand _showPropertiesCommand;
        private readonly DelegateCommand<bool?> _setFixedCommand;
        /// <summary>
        /// While true, TextChanged returns early, so text set during that time leaves no undo
        /// entry.
        /// </summary>
        private bool _noReportHistory;

        protected EditableGridComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService, IComponentDataSourceService componentDataSourceService, Func<ISetFixedTextCommand> createSetFixedTextCommand) : base(eventAggregator, navigatorManagementService, addRemoveMarkerService)
        {
            this._componentDataSourceService = componentDataSourceService;
            this._createSetFixedTextCommand = createSetFixedTextCommand;
            CaretIndex = -1;
            _breakLineCommand = new DelegateCommand(ExecuteBreakLine);
            _showPropertiesCommand = new DelegateCommand(ExecuteShowProperties);
            // SetFixed can run only when the component's settings are not variable; the command
            // parameter plays no part in that check.
            _setFixedCommand = new DelegateCommand<bool?>(ExecuteSetFixed, canExecuteSetFixed);
        }

        private bool canExecuteSetFixed(bool? e)
        {
            return !_componentDataSourceService.IsVariable(this.Settings);
        }

        private void ExecuteSetFixed(bool? e)
        {
            // A null parameter (for example an indeterminate check box state) does nothing.
            if (!e.HasValue)
                return;

            // A new command is created for each call so every undo entry has its own instance; it
            // runs through RunUndoRedoCommandEvent rather than being set directly.
            var command = _createSetFixedTextCommand();
            command.SetParameters(this, e.Value);
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        private void ExecuteShowProperties()
        {
            // Asks for pane 2 to be activated; the number is passed as it stands.
            EventAggregator.GetEvent<ActivateSpecificPaneEvent>().Publish(2);
        }

        private void ExecuteBreakLine()
        {
            // Printers without multiline support ignore the line break entirely.
            if (!NavigatorManagementService.MultilineTextSupported(this.MarkerViewModel.PrinterId))
                return;

            // Splits the text at the caret and puts Environment.NewLine between the halves. For
            // example, with "AB", caret 1 and a two-character newline, the text becomes "A",
            // newline, "B", and the caret moves to 1 + 2 = 3, just after the break.
            var text = Text ?? string.Empty;
            var leftSide = text.Substring(0, CaretIndex);
            var rightSide = text.Substring(CaretIndex, text.Length - CaretIndex);
            var newText = string.Format(CultureInfo.InvariantCulture, @"{0}{1}{2}", leftSide, Environment.NewLine, rightSide);
            // SetText may move CaretIndex through bindings, so the caret is saved first and placed
            // after the inserted newline afterwards.
            var oldCaret = CaretIndex;
            SetText(newText);
            CaretIndex = oldCaret + Environment.NewLine.Length;
        }

        public bool IsFixed
        {
            get => _isFixed;
            set
            {
                if (value == _isFixed)
                    return;
                _isFixed = value;
                RaisePropertyChanged(nameof(IsFixed));
            }
        }

        public int CaretIndex
        {
            get => _caretIndex;
            set
            {
                if (_caretIndex == value)
                    return;
                _caretIndex = value;
                RaisePropertyChanged(nameof(CaretIndex));
            }
        }

        /// <summary>
        /// The getter reads the model directly; the setter (used by the view binding) updates the
        /// model but raises no PropertyChanged for Text, since the change came from the view.
        /// </summary>
        public string Text
        {
            get => Model.Value;
            set { SetTextInternal(value); }
        }

        private void SetTextInternal(string value, bool suppressRefresh = true)
        {
            // _oldText is captured before the equality check, so a repeated assignment of the same
            // value still records it.
            _oldText = Model.Value;
            if (Model.Value == value)
                return;
            Model.Value = value;
            // The refresh flag passes through as given: true when the view sets Text, false when
            // SetText is used.
            this.MarkerViewModel?.Refresh(suppressRefresh);
        }

        /// <summary>
        /// Programmatic text change: refreshes the marker with suppression off and raises
        /// PropertyChanged so the view shows the new text.
        /// </summary>
        public void SetText(string text)
        {
            SetTextInternal(text, false);
            RaisePropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Read-only markers show a transparent background; otherwise a white label background is
        /// used when the marker background equals either of two ColorCodes values, and a gray one
        /// in all other cases.
        /// </summary>
        public string NoFocusedBackground
        {
            get
            {
                if (this.MarkerViewModel.IsReadOnly)
                    return ColorCodes.Transparent;

                return BackgroundColor == ColorCodes.Ral9011 || BackgroundColor == ColorCodes.Ral9010
                    ? GlobalResources.LabelWhiteBackground
                    : GlobalResources.LabelGrayBackground;
            }
        }

        public string BackgroundColor => this.MarkerViewModel.Background;
        public abstract DelegateCommand StartEdit { get; }

        /// <summary>
        /// The flag is cleared only after SetText returns, so TextChanged events raised during it
        /// are skipped. The caret then goes to the end of the text, or 0 when text is null.
        /// </summary>
        public void SetTextNoHistory(string text)
        {
            NoReportHistory = true;
            SetText(text);
            CaretIndex = text?.Length ?? 0;
            NoReportHistory = false;
        }

        /// <summary>
        /// Stored only; setting it raises no change notification.
        /// </summary>
        public Selection Selection
        {
            get => _selection;
            set => _selection = value;
        }

        public DelegateCommand BreakLine => _breakLineCommand;

        public DelegateCommand ShowProperties => _showPropertiesCommand;

        public DelegateCommand<bool?> SetFixedCommand => _setFixedCommand;

        /// <summary>
        /// Plain flag with no change notification; SetTextNoHistory sets and clears it around its
        /// update.
        /// </summary>
        public bool NoReportHistory
        {
            get => _noReportHistory;
            set => _noReportHistory = value;
        }

        public void TextChanged(object sender, TextChangedEventArgs e)
        {
            // No undo entry while history is suppressed, while the text is fixed, or unless the
            // sender is an ITextBoxComponent that is currently visible.
            if (NoReportHistory || IsFixed || (sender as ITextBoxComponent)?.IsVisible != true)
                return;

            // Each WPF TextChange becomes a TextChangedArg with added length, offset and removed
            // length. The command also gets the marker's selectable markers, the previous text and
            // the current text.
            var cmd = new TextChangedCommand(e.Changes.Select(e => new TextChangedArg(e.AddedLength, e.Offset, e.RemovedLength)).ToList(), this, this.MarkerViewModel.SelectableMarkersList, _oldText, this.Text, this.EventAggregator);
            // Pushed rather than run: the edit has already happened in the textbox, so it is only
            // added to the undo history.
            EventAggregator.GetEvent<PushUndoRedoCommandEvent>().Publish(cmd);
        }

        public override void Refresh(bool updateRibbon)
        {
            base.Refresh(updateRibbon);
            // Places the caret at the end of the text on the first refresh after construction,
            // when it is still -1.
            if (CaretIndex == -1)
                CaretIndex = Text?.Length ?? 0;
        }

        /// <summary>
        /// Both background properties depend on the marker background, so they are raised again
        /// after the media changes.
        /// </summary>
        public override void OnMediaChanged()
        {
            base.OnMediaChanged();
            RaisePropertyChanged(nameof(NoFocusedBackground));
            RaisePropertyChanged(nameof(FocusedBackground));
        }

        /// <summary>
        /// Uses the same background test as NoFocusedBackground, without the read-only case, and
        /// picks the focused variants.
        /// </summary>
        public string FocusedBackground => BackgroundColor == ColorCodes.Ral9011 || BackgroundColor == ColorCodes.Ral9010
            ? GlobalResources.LabelWhiteBackgroundFocused
            : GlobalResources.LabelGrayBackgroundFocused;

        /// <summary>
        /// Normal and Rotated90Degrees take the horizontal Alignment; Rotated180Degrees and
        /// Rotated270Degrees take VAlignment, with Bottom mapped to Right and Top to Left.
        /// Rotated90Degrees and Rotated180Degrees are then mirrored. For example, Rotated180Degrees
        /// with Bottom gives Right, then Left.
        /// </summary>
        protected HorizontalAlignment DetermineEditAlignment(Alignment alignment, VAlignment vAlignment, Orientation orientation)
        {
            // Center remains for unmatched alignments and for any other orientation value.
            HorizontalAlignment editAlignment = HorizontalAlignment.Center;
            if (orientation == Orientation.Normal || orientation == Orientation.Rotated90Degrees)
            {
                switch (alignment)
                {
                    case Alignment.Left:
                        editAlignment = HorizontalAlignment.Left;
                        break;
                    case Alignment.Right:
                        editAlignment = HorizontalAlignment.Right;
                        break;
                }
            }

            if (orientation == Orientation.Rotated180Degrees || orientation == Orientation.Rotated270Degrees)
            {
                switch (vAlignment)
                {
                    case VAlignment.Bottom:
                        editAlignment = HorizontalAlignment.Right;
                        break;
                    case VAlignment.Top:
                        editAlignment = HorizontalAlignment.Left;
                        break;
                }
            }

            // Applied after either mapping, so the two rotations that read the text backwards flip
            // Left and Right.
            if (orientation == Orientation.Rotated90Degrees || orientation == Orientation.Rotated180Degrees)
                editAlignment = ReverseHorizontalAlignment(editAlignment);
            return editAlignment;
        }

        /// <summary>
        /// Swaps Left and Right; any other value, including Stretch, becomes Center.
        /// </summary>
        private HorizontalAlignment ReverseHorizontalAlignment(HorizontalAlignment editAlignment)
        {
            return editAlignment switch
            {
                HorizontalAlignment.Left => HorizontalAlignment.Right,
                HorizontalAlignment.Right => HorizontalAlignment.Left,
                _ => HorizontalAlignment.Center
            };
        }
        
    }
}
