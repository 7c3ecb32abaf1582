/*
 * Abstract view model for an editable text component in a marker grid: it holds the caret, the
 * selection and the fixed-text flag, and exposes edit and clipboard commands. The text model's
 * runs live in an ObservableCollection and are also chained through PreviousInline/NextInline.
 * SetTextModel, AddInlineOnPosition, RemoveInline and SyncInlineData keep the collection, the
 * chain and the TextPropertyChanged subscriptions in step. A run property change raised with
 * refresh arguments refreshes the marker unless _noReportHistory is set, which
 * SyncInlineDataNoHistory does while replacing runs. Refresh places an unset caret and selection
 * at the end of the text, and further members derive background codes and text alignment from
 * marker colors and orientation.
 */
namespace Ralsalor.Markers.Components.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Norbeza.Core.Components.Enums;
    using Prism.Commands;
    using Prism.Events;
    using Ralsalor.Business.Command;
    using AppSettings = Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Business.Events;
    using Ralsalor.Business.Service;
    using Ralsalor.Core.Events;
    using Ralsalor.Core.Events.Args;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.ViewModels.MarkerComponents;
    using Ralsalor.Domain.Entities;
    using BaselineAlignment = Norbeza.Core.Components.Enums.BaselineAlignment;
    using Alignment = Norbeza.Core.Components.Enums.Alignment;
    using VAlignment = Norbeza.Core.Components.Enums.VAlignment;
    using Orientation = Norbeza.Core.Components.Enums.Orientation;
    public abstract class EditableGridComponentViewModel : GridComponentViewModel, IEditableGridComponentViewModel
    {
        private readonly IComponentDataSourceService _componentDataSourceService;
        private readonly IFixedTextCommandService _fixedTextCommandService;
        private readonly IClipboardServiceWrapper _clipboardService;
        private readonly ITextChangedService _textChangedService;
        /// <summary>
        /// -1 means the caret has not been placed yet; Refresh replaces it with the end-of-text
        /// position.
        /// </summary>
        private int _caretIndex;
        private bool _isFixed;
        /// <summary>
        /// Null means no selection has been set yet; Refresh then fills in an empty selection at
        /// the end of the text.
        /// </summary>
        private Selection _selection;
        private double _fontSize;
        private int _contentStartOffset;
        private readonly DelegateCommand _breakLine;
        private readonly DelegateCommand _selectAllText;
        private readonly DelegateCommand _showProperties;
        private readonly DelegateCommand<bool?> _setFixedCommand;
        private readonly DelegateCommand _copyCommand;
        private readonly DelegateCommand _cutCommand;
        private readonly DelegateCommand _pasteCommand;
        /// <summary>
        /// While true, run property changes do not refresh the marker, and OnTextValueChanged skips
        /// HandleTextChanges and only clears the PrevValue of each run.
        /// </summary>
        private bool _noReportHistory;

        protected EditableGridComponentViewModel(
            IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService,
            IAddRemoveMarkerService addRemoveMarkerService,
            IComponentDataSourceService componentDataSourceService,
            IFixedTextCommandService fixedTextCommandService,
            IClipboardServiceWrapper clipboardServiceWrapper,
            ITextChangedService textChangedService)
            : base(
                eventAggregator,
                navigatorManagementService,
                addRemoveMarkerService)
        {
            _componentDataSourceService = componentDataSourceService;
            _fixedTextCommandService = fixedTextCommandService;
            _clipboardService = clipboardServiceWrapper;
            _textChangedService = textChangedService;

            // These sentinels make the first Refresh put the caret and an empty selection at the
            // end of the text.
            CaretIndex = -1;
            Selection = null;

            _breakLine = new DelegateCommand(BreakLineExecute);
            _selectAllText = new DelegateCommand(SelectAll);
            _showProperties = new DelegateCommand(ShowPropertiesExecute);
            // The can-execute check is wired in here, so the command is enabled only when the data
            // source service does not report the settings as variable.
            _setFixedCommand = new DelegateCommand<bool?>(SetFixedExecute, SetFixedCommandCanExecute);
            _copyCommand = new DelegateCommand(CopyExecute, CopyCanExecute);
            _cutCommand = new DelegateCommand(CutExecute, CutCanExecute);
            _pasteCommand = new DelegateCommand(PasteExecute, PasteCanExecute);
        }

        public abstract DelegateCommand StartEdit { get; }

        /// <summary>
        /// Only PropertyChangedWithRefreshEventArgs trigger a refresh, and their Refresh flag is
        /// passed on; plain PropertyChangedEventArgs are ignored.
        /// </summary>
        private void DataSourceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var evtArgs = e as PropertyChangedWithRefreshEventArgs;
            if (evtArgs != null && !_noReportHistory)
            {
                MarkerViewModel?.Refresh(evtArgs.Refresh);
            }
        }

        /// <summary>
        /// Runs of the old model are unsubscribed before the new model's runs are subscribed, so a
        /// replaced model no longer refreshes the marker. A null value throws at the foreach before
        /// base.SetTextModel runs.
        /// </summary>
        protected override ITextViewModel SetTextModel(ITextViewModel value)
        {
            // Firstly detach event from previous model
            if (Model != null)
            {
                foreach (var textBoxRun in Model.InlineContent)
                {
                    textBoxRun.ClearTextPropertyChanged();
                }
            }

            // Then attach it to the new one.
            foreach (var textBoxRun in value.InlineContent)
            {
                AttachTextBoxPropertyChanged(textBoxRun);
            }

            return base.SetTextModel(value);
        }

        private void AttachTextBoxPropertyChanged(ITextBoxRunViewModel textBoxRun)
        {
            textBoxRun.TextPropertyChanged += DataSourceOnPropertyChanged;
        }

        private bool SetFixedCommandCanExecute(bool? e)
        {
            return !_componentDataSourceService.IsVariable(Settings);
        }

        /// <summary>
        /// A null argument does nothing. Otherwise the fixed state is not set here; the service
        /// builds a command that is published on RunUndoRedoCommandEvent for the undo/redo handler
        /// to run.
        /// </summary>
        private void SetFixedExecute(bool? e)
        {
            if (e == null)
            {
                return;
            }

            var result = _fixedTextCommandService.CreateSetFixedTextCommand(this, e.Value);

            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(result);
        }

        public bool CanUseFixedTextCommand => _fixedTextCommandService.CanUseFixedText(MarkerViewModel.PrinterId);

        private void ShowPropertiesExecute()
        {
            // Publishes ActivateSpecificPaneEvent with the value 2.
            EventAggregator.GetEvent<ActivateSpecificPaneEvent>().Publish(2);
        }

        /// <summary>
        /// Does nothing unless multiline text is supported for the marker's printer. The newline is
        /// inserted by pasting Environment.NewLine through the clipboard service, so it takes the
        /// same insertion path as pasted text.
        /// </summary>
        private void BreakLineExecute()
        {
            if (!NavigatorManagementService.MultilineTextSupported(MarkerViewModel.PrinterId))
            {
                return;
            }

            _clipboardService.Paste(this, Environment.NewLine);
        }

        /// <summary>
        /// The selection spans from 0 to the end of the last run. For example, a last run at caret
        /// offset 10 with length 5 gives Selection(0, 15). Last() throws when the model has no
        /// runs.
        /// </summary>
        private void SelectAll()
        {
            var lastInline = Model.InlineContent.Last();
            Selection = new Selection(0, lastInline.CaretOffset + lastInline.TextValueLength);
        }

        private bool CopyCanExecute()
        {
            return _clipboardService.CanCopy();
        }

        private bool CutCanExecute()
        {
            return _clipboardService.CanCut();
        }

        private bool PasteCanExecute()
        {
            return _clipboardService.CanPaste();
        }

        private void CopyExecute()
        {
            _clipboardService.Copy();
        }

        private void CutExecute()
        {
            _clipboardService.Cut();
        }

        private void PasteExecute()
        {
            _clipboardService.Paste();
        }

        /// <summary>
        /// PropertyChanged is raised only when the value actually changes.
        /// </summary>
        public bool IsFixed
        {
            get => _isFixed;
            set
            {
                if (value == _isFixed)
                {
                    return;
                }

                _isFixed = value;
                RaisePropertyChanged(nameof(IsFixed));
            }
        }

        /// <summary>
        /// Unlike the CaretIndex setter, this raises PropertyChanged even when the value is
        /// unchanged, so a bound view is told to re-apply the same caret position.
        /// </summary>
        public void ForceCaretIndexSetTo(int caretIndex)
        {
            _caretIndex = caretIndex;
            RaisePropertyChanged(nameof(CaretIndex));
        }

        public int CaretIndex
        {
            get => _caretIndex;
            set
            {
                if (_caretIndex == value)
                {
                    return;
                }

                _caretIndex = value;
                RaisePropertyChanged(nameof(CaretIndex));
            }
        }

        public double FontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }

        public int ContentStartOffset
        {
            get => _contentStartOffset;
            set => _contentStartOffset = value;
        }

        /// <summary>
        /// The equality check compares Start and Length with null propagation. Two nulls count as
        /// equal, and a new instance with the same start and length is not stored. A null and
        /// Selection(0, 0) differ, because null?.Start is null, not 0.
        /// </summary>
        public Selection Selection
        {
            get => _selection;
            set
            {
                if (_selection?.Start == value?.Start && _selection?.Length == value?.Length)
                {
                    return;
                }

                _selection = value;
                RaisePropertyChanged(nameof(Selection));
            }
        }

        public DelegateCommand BreakLine => _breakLine;

        public DelegateCommand SelectAllText => _selectAllText;

        public DelegateCommand ShowProperties => _showProperties;

        public DelegateCommand<bool?> SetFixedCommand => _setFixedCommand;

        public DelegateCommand CopyCommand => _copyCommand;

        public DelegateCommand CutCommand => _cutCommand;

        public DelegateCommand PasteCommand => _pasteCommand;

        public bool NoReportHistory
        {
            get => _noReportHistory;
            set => _noReportHistory = value;
        }

        public override bool IsMetadataSupported => true;

        /// <summary>
        /// Changes are forwarded to the text-changed service only when history is not suppressed,
        /// the component is not fixed, and the sender is a visible ITextBoxComponent. A sender of
        /// any other type yields null and falls through. In every other case each run's PrevValue
        /// is cleared instead.
        /// </summary>
        public void OnTextValueChanged(object sender, DocumentStructureChangedArgs e)
        {
            if (!_noReportHistory &&
                !IsFixed &&
                (sender as ITextBoxComponent)?.Visibility == Visibility.Visible)
            {
                _textChangedService.HandleTextChanges(Model, MarkerViewModel, this, e);
                return;
            }

            foreach (var inline in Model.InlineContent)
            {
                inline.PrevValue = null;
            }
        }

        public ObservableCollection<ITextBoxRunViewModel> ModelInlineContent => Model.InlineContent;

        /// <summary>
        /// The neighbours are linked to each other before the run leaves the collection and loses
        /// its subscription. The removed run keeps its own PreviousInline and NextInline
        /// references.
        /// </summary>
        public void RemoveInline(ITextBoxRunViewModel run)
        {
            var previousInline = run.PreviousInline;
            var nextInline = run.NextInline;
            if (previousInline != null)
            {
                previousInline.NextInline = run.NextInline;
            }

            if (nextInline != null)
            {
                nextInline.PreviousInline = run.PreviousInline;
            }

            RemoveInlineFromModel(run);
        }

        /// <summary>
        /// Matches every run whose absolute range overlaps [caretOffset, caretOffset + textLength],
        /// with both ends inclusive, so runs that only touch also match. For example, with runs
        /// [0,5] and [5,9], offset 5 and length 0 match both.
        /// </summary>
        private static IList<ITextBoxRunViewModel> FindTextInlines(
            ITextViewModel model,
            int caretOffset,
            int textLength)
        {
            return model.InlineContent
                .Where(r => caretOffset + textLength >= r.AbsoluteStartPosition &&
                            caretOffset <= r.AbsoluteEndPosition)
                .ToList();
        }

        /// <summary>
        /// Takes the first match in collection order. For offset 5 in the example above, that is
        /// the run ending at 5.
        /// </summary>
        private static ITextBoxRunViewModel FindTextInline(ITextViewModel model, int caretOffset)
        {
            return FindTextInlines(model, caretOffset, 0).FirstOrDefault();
        }

        /// <summary>
        /// Offset 0 puts the new run first. Any other offset places the new run directly after the
        /// first run covering that offset; the covering run is not split. An offset no run covers
        /// throws NotSupportedException.
        /// </summary>
        public void AddInlineOnPosition(
            int offset,
            BaselineAlignment baselineAlignment,
            string text)
        {
            var content = Model.InlineContent;
            var newItem = TextRunViewModelBuilder.CreateFor(baselineAlignment, text);

            if (offset == 0)
            {
                if (content.Any())
                {
                    var prevFirst = content.First();
                    prevFirst.PreviousInline = newItem;
                    newItem.NextInline = prevFirst;
                }
                AddItemToInlineContent(0, newItem);

                return;
            }

            var textInline = FindTextInline(Model, offset);
            if (textInline == null)
            {
                throw new NotSupportedException($"Not found inline position with offset {offset}");
            }
            // The new run takes over the old successor before textInline.NextInline is
            // overwritten; reversing these steps would lose the successor.
            newItem.NextInline = textInline.NextInline;
            newItem.PreviousInline = textInline;
            if (textInline.NextInline != null)
            {
                textInline.NextInline.PreviousInline = newItem;
            }

            textInline.NextInline = newItem;
            AddItemToInlineContent(content.IndexOf(textInline) + 1, newItem);
        }

        /// <summary>
        /// Places the caret and an empty selection at the end of the last run. It throws when the
        /// model has no runs.
        /// </summary>
        public void SetCursorToTextEnd()
        {
            var lastInline = Model.InlineContent.Last();
            CaretIndex = lastInline.CaretOffset + lastInline.TextValueLength;
            Selection = new Selection(lastInline.CaretOffset + lastInline.TextValueLength, 0);
        }

        public void SyncInlineDataNoHistory(IList<ITextBoxRunViewModel> inlineContent)
        {
            SyncInlineDataNoHistory(inlineContent, true);
        }

        public void SyncInlineDataNoHistory(IList<ITextBoxRunViewModel> inlineContent, bool refreshMarker)
        {
            // Suppresses marker refresh from run property changes and history handling in
            // OnTextValueChanged while the runs are replaced. The flag is cleared even if
            // SyncInlineData throws.
            _noReportHistory = true;

            try
            {
                SyncInlineData(inlineContent, refreshMarker);
                // This runs while suppression is still on, so moving the caret and selection
                // cannot feed text-change handling.
                SetCursorToTextEnd();
            }
            finally
            {
                _noReportHistory = false;
            }
        }

        public void SyncInlineData(IList<ITextBoxRunViewModel> runsToSet)
        {
            SyncInlineData(runsToSet, true);
        }

        /// <summary>
        /// Reconciles the model with runsToSet in place. First, runs absent from the target are
        /// removed and unsubscribed. Then each target position either inserts a new run or moves an
        /// existing run forward from a later index. For example, model [A,B,C] and target [C,A,D]:
        /// B is removed, giving [A,C]; C moves to index 0, giving [C,A]; A already matches; D is
        /// inserted, giving [C,A,D]. A target holding the same run twice, such as [A,A], finds A at
        /// an earlier index and throws.
        /// </summary>
        public void SyncInlineData(IList<ITextBoxRunViewModel> runsToSet, bool refreshMarker)
        {
            var currentRunsInModel = Model.InlineContent;
            var runsToRemove = currentRunsInModel.Where(r => !runsToSet.Contains(r)).ToList();

            var hadChanges = false;
            foreach (var textBoxRun in runsToRemove)
            {
                hadChanges = true;
                RemoveInlineFromModel(textBoxRun);
            }

            for (var i = 0; i < runsToSet.Count; ++i)
            {
                var run = runsToSet[i];

                if (currentRunsInModel.Count <= i || currentRunsInModel[i] != run)
                {
                    if (!currentRunsInModel.Contains(run))
                    {
                        hadChanges = true;
                        AddItemToInlineContent(i, run);
                    }
                    else if (currentRunsInModel.IndexOf(run) > i)
                    {
                        hadChanges = true;
                        // The move uses the collection directly rather than
                        // RemoveInlineFromModel/AddItemToInlineContent, so the run keeps its
                        // existing subscription.
                        currentRunsInModel.Remove(run);
                        currentRunsInModel.Insert(i, run);
                    }
                    else
                    {
                        throw new NotSupportedException("Inserting before existing item is not supported");
                    }
                }
            }

            // The links are rebuilt from collection order, so the first run has no PreviousInline
            // and the last run's NextInline is cleared below.
            ITextBoxRunViewModel prev = null;
            foreach (var run in currentRunsInModel)
            {
                if (prev != null)
                {
                    prev.NextInline = run;
                }

                run.PreviousInline = prev;
                prev = run;
            }

            if (currentRunsInModel.Any())
            {
                currentRunsInModel.Last().NextInline = null;
            }

            // Only removals, insertions or moves set hadChanges; relinking alone does not refresh
            // the marker.
            if (hadChanges && refreshMarker)
            {
                MarkerViewModel.Refresh(true);
            }
        }

        private void RemoveInlineFromModel(ITextBoxRunViewModel run)
        {
            run.ClearTextPropertyChanged();
            Model.InlineContent.Remove(run);
        }

        private void AddItemToInlineContent(int index, ITextBoxRunViewModel textBoxRun)
        {
            AttachTextBoxPropertyChanged(textBoxRun);
            Model.InlineContent.Insert(index, textBoxRun);
        }

        public override void Refresh(bool updateRibbon)
        {
            Refresh(updateRibbon, true);
        }

        /// <summary>
        /// A caret of -1 moves to the end of the last run, or to 0 when there are no runs. A
        /// selection is created only when none exists: empty at the end of the text, or
        /// Selection(0, 0) when there are no runs.
        /// </summary>
        public override void Refresh(bool updateRibbon, bool refreshParent)
        {
            base.Refresh(updateRibbon, refreshParent);
            var content = Model.InlineContent;

            if (CaretIndex == -1)
            {
                if (content.Any())
                {
                    var last = content.Last();
                    CaretIndex = last.CaretOffset + last.TextValueLength;
                }
                else
                {
                    CaretIndex = 0;
                }
            }

            if (Selection != null)
            {
                return;
            }

            if (content.Any())
            {
                var last = content.Last();
                Selection = new Selection(last.CaretOffset + last.TextValueLength, 0);
            }
            else
            {
                Selection = new Selection(0, 0);
            }
        }

        /// <summary>
        /// A read-only marker gets the transparent code. On the two listed background colors one
        /// fixed color code is returned, and on any other background a different one.
        /// </summary>
        public string NoFocusedBackground
        {
            get
            {
                if (MarkerViewModel.IsReadOnly)
                {
                    return AppSettings.ColorCodes.Transparent;
                }

                if (BackgroundColor == AppSettings.ColorCodes.Ral9011 ||
                    BackgroundColor == AppSettings.ColorCodes.Ral9010)
                {
                    return "#575756";
                }
                return "#BAB4B4";
            }
        }

        public string BackgroundColor => MarkerViewModel.Background;

        /// <summary>
        /// Both background properties are computed from the marker's background, so their change is
        /// announced after the media changes.
        /// </summary>
        public override void OnMediaChanged()
        {
            base.OnMediaChanged();
            RaisePropertyChanged(nameof(NoFocusedBackground));
            RaisePropertyChanged(nameof(FocusedBackground));
        }

        public string FocusedBackground => CalculateFocusedBackground();

        /// <summary>
        /// Returns a resource key name rather than a color. The background checks come first, so a
        /// matching background wins over a foreground match.
        /// </summary>
        private string CalculateFocusedBackground()
        {
            if (BackgroundColor == AppSettings.ColorCodes.Ral9011)
            {
                return "FOCUSED_BACKGROUND_ON_RAL9011";
            }

            if (BackgroundColor == AppSettings.ColorCodes.Ral9010)
            {
                return "FOCUSED_BACKGROUND_ON_RAL9010";
            }

            if (ForegroundColor == AppSettings.ColorCodes.Ral9010)
            {
                return "FOCUSED_BACKGROUND_FOR_RAL9010_FOREGROUND";
            }

            return "FOCUSED_BACKGROUND_DEFAULT";
        }

        /// <summary>
        /// Right and Up orientations map the horizontal alignment; Down and Left map the vertical
        /// one, with Bottom becoming Right and Top becoming Left. Every other case stays Center.
        /// Right and Down are then mirrored. For example, Right with Alignment.Left gives Left,
        /// which is reversed to Right; Left with VAlignment.Bottom gives Right and is not reversed.
        /// </summary>
        protected TextAlignment DetermineTextAlignment(Alignment alignment, VAlignment vAlignment,
            Orientation orientation)
        {
            var result = TextAlignment.Center;
            if (orientation == Orientation.Right || orientation == Orientation.Up)
            {
                switch (alignment)
                {
                    case Alignment.Left:
                        result = TextAlignment.Left;
                        break;
                    case Alignment.Right:
                        result = TextAlignment.Right;
                        break;
                }
            }
            else if (orientation == Orientation.Down || orientation == Orientation.Left)
            {
                switch (vAlignment)
                {
                    case VAlignment.Bottom:
                        result = TextAlignment.Right;
                        break;
                    case VAlignment.Top:
                        result = TextAlignment.Left;
                        break;
                }
            }

            if (orientation == Orientation.Right || orientation == Orientation.Down)
            {
                result = Reverse(result);
            }
            return result;
        }

        /// <summary>
        /// Swaps Left and Right; any other value, including Justify, becomes Center.
        /// </summary>
        private static TextAlignment Reverse(TextAlignment result)
        {
            switch (result)
            {
                case TextAlignment.Left:
                    return TextAlignment.Right;
                case TextAlignment.Right:
                    return TextAlignment.Left;
                default:
                    return TextAlignment.Center;
            }
        }
    }
}
