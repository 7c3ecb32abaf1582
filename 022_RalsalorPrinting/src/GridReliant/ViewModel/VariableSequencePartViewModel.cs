/*
 * Edits one part of a variable sequence. The wrapped IVariableSequencePart holds the data, and
 * each edit of text, format, alignment or referenced cell is written back to it before the
 * expression evaluator recomputes TextModel and the preview text. Initialize must run before
 * Update, because Update and the Text setter use Part, the navigator and the controller. For
 * reference-field parts, a generator builds a selector of grid columns, and the checked column on
 * the active side is matched to a grid component whose Id becomes ReferenceId. IDataErrorInfo
 * validation sets IsValid, which publishes a settings-changed event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Events;
using Ralsalor.Common.Models;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.GridReliant.PropertiesPane;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Printing.GridReliant.Properties;
using CoreResources = Ralsalor.Core.Properties.Resources;
using BaselineAlignment = Norbeza.Core.Components.Enums.BaselineAlignment;
using VariableType = Norbeza.Core.Components.Enums.VariableType;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IVariableSequencePart = Norbeza.Core.Components.Models.Ralsalor.Abstract.IVariableSequencePart;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class VariableSequencePartViewModel : BindableBase, IVariableSequencePartViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Null until Update runs. When Update receives null, it returns before building the side
        /// command or the selector.
        /// </summary>
        private IList<IComponentSettings> _componentSettings;
        private readonly IEventAggregator _eventAggregator;
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;
        private readonly IVariableSequenceSelectorMarkerViewModelGenerator _selectorMarkerViewModelGenerator;
        private ISequenceSelectorMarkerViewModel _sequenceSelectorMarkerViewModel;
        private INavigatorViewModelCore _navigatorViewModel;
        private IMarkerController _controller;
        private IResolution _resolution;
        private string _selectedFormat;
        private string _text;
        private string _previewText;
        private IList<string> _formats;
        private bool _isDoubleSided;
        /// <summary>
        /// The side whose columns the selector shows. It starts at the front and changes only
        /// through RefreshPreview.
        /// </summary>
        private int _activeSide = MarkerArea.Front;
        private bool _isSideChanged;
        private bool _isValid;
        private BaselineAlignment _selectedBaselineAlignment;
        /// <summary>
        /// One instance lasts for the object's lifetime. The TextModel setter replaces its inline
        /// content instead of the reference, so anything bound to TextModel keeps the same object.
        /// </summary>
        private readonly ITextViewModel _textModel = new TextViewModel(null);
        private Guid _selectedCellId;
        private readonly ObservableCollection<BaselineAlignmentComboOption> _baselineAlignments;
        private StructDelegateCommand<int> _sideChangedCommand;
        private string _name;

        public bool IsDoubleSided
        {
            get => _isDoubleSided;
            set => _isDoubleSided = value;
        }

        public ITextViewModel TextModel
        {
            get => _textModel;
            set
            {
                // Equal content is skipped, and a null value only clears the content.
                if (_textModel.ContentEquals(value)) return;
                _textModel.InlineContent.Clear();
                if (value != null)
                {
                    _textModel.InlineContent.AddRange(value.InlineContent);
                }
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                // The evaluation below is given Part, so Part must hold the new text first. The
                // controller and navigator must already be set by Update and Initialize.
                Part.Text = _text; 
                var markerComponents = _controller.ViewModel.GetComponentsModel();
                SetTextModel(markerComponents, _navigatorViewModel.OpenedDocument,
                    _controller.ViewModel.OrderingNumber);
                RaisePropertyChanged(nameof(Text));
            }
        }
        
        public string PreviewText
        {
            get => _previewText;
            set
            {
                _previewText = value;
                RaisePropertyChanged(nameof(PreviewText));
            }
        }

        private void SetTextModel(IList<ITextViewModel> markerComponents, IMarkingDocument document, int orderingNumber)
        {
            // When the evaluator returns null, TextModel is cleared and PreviewText becomes null.
            var textModel = _variableSequenceExpressionEvaluator.EvaluateText(Part,
                markerComponents, document, orderingNumber);
            TextModel = textModel == null ? null : new TextViewModel(textModel.JoinedValue, textModel.Metadata);
            PreviewText = textModel?.JoinedValue;
        }

        public IList<string> Formats
        {
            get => _formats;
            private set
            {
                _formats = value;
                RaisePropertyChanged(nameof(Formats));
            }
        }

        public string SelectedFormat
        {
            get => _selectedFormat;
            set
            {
                // Evaluates with an empty component list, no document and ordering number 0, so it
                // runs before Update has supplied a controller, as Initialize requires. It raises
                // no PropertyChanged for SelectedFormat.
                _selectedFormat = value;
                Part.SelectedFormat = _selectedFormat;
                SetTextModel(new List<ITextViewModel>(), null, 0);
            }
        }

        public Guid SelectedCellId
        {
            get => _selectedCellId;
            set => _selectedCellId = value;
        }

        public ObservableCollection<BaselineAlignmentComboOption> BaselineAlignments => _baselineAlignments;

        public VariableSequencePartViewModel(IEventAggregator eventAggregator,
            IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator,
            IVariableSequenceSelectorMarkerViewModelGenerator selectorMarkerViewModelGenerator)
        {
            // Each instance, copies included, gets its own Id.
            _id = Guid.NewGuid().ToString();
            _eventAggregator = eventAggregator;
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            _selectorMarkerViewModelGenerator = selectorMarkerViewModelGenerator;
            var baselineAlignmentBaseline = new BaselineAlignmentComboOption(CoreResources.BaselineAlignmentBaselineLabel,
                BaselineAlignment.Baseline);
            var baselineAlignmentSuperscript =
                new BaselineAlignmentComboOption(CoreResources.BaselineAlignmentSuperscriptLabel,
                    BaselineAlignment.Superscript);
            var baselineAlignmentSubscript = new BaselineAlignmentComboOption(CoreResources.BaselineAlignmentSubscriptLabel,
                BaselineAlignment.Subscript);
            // Combo options are listed in the order baseline, superscript, subscript.
            _baselineAlignments = new ObservableCollection<BaselineAlignmentComboOption>
            {
                baselineAlignmentBaseline,
                baselineAlignmentSuperscript,
                baselineAlignmentSubscript
            };
        }

        /// <summary>
        /// Null values, or the side that is already active, are ignored. Switching sides sets
        /// _isSideChanged while the selector is regenerated, so its column-change callback does not
        /// overwrite the reference; it is cleared after, so the user's next check counts.
        /// </summary>
        private void RefreshPreview(int? value)
        {
            if (!value.HasValue) return;
            if (_activeSide == value.Value) return;
            _isSideChanged = true;
            _activeSide = value.Value;
            // Passes the new side. The generator also receives OnColumnHasChanged, whose skip
            // check reads _isSideChanged.
            SequenceSelectorMarkerViewModel = _selectorMarkerViewModelGenerator.GenerateSelectorMarkerViewModel(
                _navigatorViewModel,
                SelectedCellId,
                Part, _controller, _activeSide,
                OnColumnHasChanged, _resolution);
            _isSideChanged = false;
        }

        public void Initialize(IVariableSequencePart part, INavigatorViewModelCore navigatorViewModel, IResolution resolution)
        {
            _resolution = resolution;
            _navigatorViewModel = navigatorViewModel;
            // Part is set first because Formats, SelectedFormat, the alignment and Name all read
            // it.
            Part = part;
            Formats = _variableSequenceExpressionEvaluator.EvaluateFormats(Part);
            // A part without a stored format gets the first available one, and the SelectedFormat
            // setter writes it back into Part. With no formats, it stays null.
            SelectedFormat = Part.SelectedFormat ?? Formats?.FirstOrDefault();
            // The setter returns early if the alignment equals the current field, which starts at
            // the enum's default value.
            SelectedBaselineAlignment = Part.Alignment;
            Name = GetName(Part.PartType);
        }

        public void Update(IList<IComponentSettings> componentSettings, Guid selectedCellId,
            IMarkerController controller)
        {
            // Settings and controller are stored even when null, so a later Copy passes the same
            // values on.
            _componentSettings = componentSettings;
            _controller = controller;
            if (_componentSettings == null) return;

            IsDoubleSided = componentSettings.Any(e =>
                e is IDoubleSideFrameSettings);
            // A new command is built on each call. It can run only when the settings included a
            // double-side frame, because DoubleSideEnabled returns IsDoubleSided.
            SideChangedCommand = new StructDelegateCommand<int>(RefreshPreview, DoubleSideEnabled);
            SelectedCellId = selectedCellId;
            
            // Only reference fields get a selector, and other parts keep whatever selector they
            // had.
            if (Part.PartType == VariableType.ReferenceField)
            {
                SequenceSelectorMarkerViewModel = _selectorMarkerViewModelGenerator.GenerateSelectorMarkerViewModel(
                    _navigatorViewModel,
                    SelectedCellId,
                    Part, _controller, _activeSide,
                    OnColumnHasChanged, _resolution);
            }
            // Validity is computed from Part before Text is reassigned.
            IsValid = string.IsNullOrEmpty(Validate());
            // Going through the setter writes the same text back to Part and re-evaluates the
            // preview with the current controller.
            Text = Part.Text;
        }

        public StructDelegateCommand<int> SideChangedCommand
        {
            get => _sideChangedCommand;
            private set => _sideChangedCommand = value;
        }

        private void OnColumnHasChanged()
        {
            // Only columns that are checked and on the active side count.
            var activeTargetCells = SequenceSelectorMarkerViewModel?.SequenceTargetCells?
                .OfType<IVariableSequenceColumnViewModel>().Where(e => e.IsChecked && e.Area == _activeSide)
                .ToList();

            // Exactly one column must match. With none, or with two checked, nothing changes.
            if (activeTargetCells == null || activeTargetCells.Count != 1) return;

            var column = activeTargetCells.First();

            // Skips the callback of the selector being regenerated after a side change.
            if (_isSideChanged)
            {
                // The flag is cleared here as well as in RefreshPreview, so only the first
                // qualifying callback after a switch is skipped.
                _isSideChanged = false;
                return;
            }

            // First throws InvalidOperationException if no grid component has the column's row,
            // column and side.
            var gridComponent =
                _componentSettings.OfType<IGridComponentSettings>().First(e =>
                    e.Row == column.RowIndex && e.Col == column.ColumnIndex && e.Area == _activeSide);

            // ReferenceId is written before evaluation, so the evaluation uses the new reference.
            // IsValid is not recomputed here.
            Part.ReferenceId = gridComponent.Id;

            var markerComponents = _controller.ViewModel.GetComponentsModel();
            SetTextModel(markerComponents, _navigatorViewModel.OpenedDocument, _controller.ViewModel.OrderingNumber);
        }

        public ISequenceSelectorMarkerViewModel SequenceSelectorMarkerViewModel
        {
            get => _sequenceSelectorMarkerViewModel;
            set
            {
                _sequenceSelectorMarkerViewModel = value;
                RaisePropertyChanged(nameof(SequenceSelectorMarkerViewModel));
            }
        }

        /// <summary>
        /// Maps each part type to its localized title, and any other type yields an empty string.
        /// </summary>
        private static string GetName(VariableType variableType)
        {
            switch (variableType)
            {
                case VariableType.MarkerSetName: return Resources.VariableSequencePartMarkerSetNameTitle;
                case VariableType.ProjectName: return Resources.VariableSequencePartProjectNameTitle;
                case VariableType.MarkerNumber: return Resources.VariableSequencePartMarkerNumberTitle;
                case VariableType.DateDay: return Resources.VariableSequencePartDayTitle;
                case VariableType.DateMonth: return Resources.VariableSequencePartMonthTitle;
                case VariableType.DateYear: return Resources.VariableSequencePartYearTitle;
                case VariableType.Time: return Resources.VariableSequencePartTimeTitle;
                case VariableType.ReferenceField: return Resources.VariableSequencePartFieldTitle;
                case VariableType.Text: return Resources.VariableSequencePartTextTitle;
                case VariableType.DateWeekOfYear: return Resources.VariableSequencePartWeekOfYearTitle;
                default:
                    return string.Empty;
            }
        }

        public bool CanTypeText => Part.PartType == VariableType.Text;
        public bool CanFormat => Formats?.Count > 0;
        public bool IsReferenceVariable => Part.PartType == VariableType.ReferenceField;

        public bool IsValid
        {
            get => _isValid;
            private set
            {
                _isValid = value;
                // Publishes on every assignment, changed or not. The indexer assigns IsValid on
                // each lookup, so every validation query publishes the event.
                _eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
                RaisePropertyChanged("IsValid");
            }
        }

        public string Name
        {
            get => _name;
            private set => _name = value;
        }

        public string Id => _id;
        public BaselineAlignment SelectedBaselineAlignment
        {
            get => _selectedBaselineAlignment;
            set
            {
                // Equal values return early, so neither Part nor bindings are touched.
                if (_selectedBaselineAlignment == value)
                {
                    return;
                }

                _selectedBaselineAlignment = value;
                Part.Alignment = SelectedBaselineAlignment;
                RaisePropertyChanged(nameof(SelectedBaselineAlignment));
                // Margin and FontSize bindings are notified too, because those properties are read
                // alongside the alignment.
                RaisePropertyChanged(nameof(Margin));
                RaisePropertyChanged(nameof(FontSize));
            }
        }

        public double FontSize => 18;


        /// <summary>
        /// Baseline gives no margin, and superscript gives a bottom margin of 9. Subscript, like
        /// any other value, gives a top margin of 9, so the two shift text in opposite directions.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                switch (SelectedBaselineAlignment)
                {
                    case BaselineAlignment.Baseline:
                        return new Thickness(0);
                    case BaselineAlignment.Superscript:
                        return new Thickness(0, 0, 0, 9);
                    default:
                        return new Thickness(0, 9, 0, 0);
                }
            }
        }

        public IVariableSequencePart Part { get; set; }

        public IVariableSequencePartViewModel Copy()
        {
            // Follows the normal order, Initialize then Update, on a copy of Part, and shares this
            // instance's settings, controller, navigator and resolution.
            var viewModel =
                new VariableSequencePartViewModel(_eventAggregator, _variableSequenceExpressionEvaluator,
                    _selectorMarkerViewModelGenerator);
            viewModel.Initialize(Part.Copy(), _navigatorViewModel, _resolution);
            viewModel.Update(_componentSettings, SelectedCellId, _controller);
            return viewModel;
        }

        public string this[string columnName]
        {
            get
            {
                string errorMessage;
                // Only Text and PreviewText are validated. Every other column returns an empty
                // message and sets IsValid to true.
                if (columnName == nameof(Text) || columnName == nameof(PreviewText))
                {
                    errorMessage = Validate();
                }
                else
                {
                    errorMessage = string.Empty;
                }

                IsValid = string.IsNullOrEmpty(errorMessage);
                return errorMessage;
            }
        }

        private string Validate()
        {
            // The two checks apply to different part types, so at most one can fail. An empty
            // string means valid.
            if (IsReferenceVariable && Part.ReferenceId == Guid.Empty)
            {
                return Resources.VariableSequencePartReferenceFieldEmptyError;
            }

            if (CanTypeText && string.IsNullOrEmpty(Part.Text))
            {
                return Resources.VariableSequencePartTextFieldEmptyError;
            }

            return string.Empty;
        }

        public string Error { get; }

        private readonly string _id;

        /// <summary>
        /// Ignores its argument, so the side command's availability depends only on IsDoubleSided.
        /// </summary>
        private bool DoubleSideEnabled(int? e)
        {
            return IsDoubleSided;
        }
    }
}
