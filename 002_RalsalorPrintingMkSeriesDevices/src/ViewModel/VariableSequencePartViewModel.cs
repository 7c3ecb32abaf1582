/*
 * Wraps one part of a variable sequence for editing: its typed text, its format, and for Reference
 * parts the referenced grid cell picked on the front or back side. Edits are written straight into
 * Part, the text is re-evaluated through the expression evaluator, and the refresh callback lets
 * the owning list rebuild its preview. Init must run before use: it loads the formats, selects
 * one, builds the cell selector for Reference parts, computes IsValid, and evaluates Text against
 * the controller's marker data. Validation is exposed through IDataErrorInfo for the "Text"
 * column, which also updates IsValid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class VariableSequencePartViewModel:NotificationObject, IVariableSequencePartViewModel, IDataErrorInfo
    {
        private readonly IList<IComponentSettings> _componentSettings;
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;
        private readonly IVariableSequenceSelectorMarkerViewModelGenerator _selectorMarkerViewModelGenerator;
        private ISequenceSelectorMarkerViewModel _sequenceSelectorMarkerViewModel;
        private INavigatorViewModelCore _navigatorViewModel;
        private IMarkerController _controller;
        private readonly Action _refreshAction;
        private string _selectedFormat;
        private string _text;
        /// <summary>
        /// The part starts on the front side, so the first selector shows front-side cells.
        /// </summary>
        private int _area = MarkerArea.Front;
        private IList<string> _formats;
        private bool _hasSideChanged;

        public bool IsDoubleSided { get; set; }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                // Writing through to Part means the applied sequence carries this text.
                Part.Text = _text;
                RaisePropertyChanged(() => Text);
                // The refresh callback runs on every set, so the owner's preview follows each
                // keystroke or re-evaluation.
                _refreshAction?.Invoke();
            }
        }

        public IList<string> Formats
        {
            get => _formats;
            private set { _formats = value;
                RaisePropertyChanged(()=>Formats);
            }
        }

        public string SelectedFormat
        {
            get => _selectedFormat;
            set { 
                _selectedFormat = value;
                Part.SelectedFormat = _selectedFormat;
                // The evaluation uses empty marker data, a null document and ordering number 0, so
                // the result is a format-only sample. Init replaces it with a controller-based
                // evaluation afterwards.
                Text = _variableSequenceExpressionEvaluator.EvaluateText(Part, new List<IMarkerData>(), null, 0);
            }
        }

        public Guid SelectedCellId { get; set; }

        public VariableSequencePartViewModel(IVariableSequencePart part, IList<IComponentSettings> componentSettings, IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator, IVariableSequenceSelectorMarkerViewModelGenerator selectorMarkerViewModelGenerator, Action refreshAction)
        {
            // Each instance gets a new Id, so a Copy is distinct from its source.
            Id = Guid.NewGuid().ToString();
            _componentSettings = componentSettings;
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            _selectorMarkerViewModelGenerator = selectorMarkerViewModelGenerator;
            _refreshAction = refreshAction;
            Part = part;
            Name = ResolveName(Part.PartType);
            // The part counts as double-sided if any component setting is a double-side frame; the
            // side command is enabled only then.
            IsDoubleSided = _componentSettings.Any(x => x is IDoubleSideFrameSettings);
            
            SideChangedCommand = new StructDelegateCommand<int>(ExecuteSideChanged, i => IsDoubleSided);

            
        }

        private void ExecuteSideChanged(int? obj)
        {
            // A null side, or the side already shown, is ignored; otherwise the selector is
            // rebuilt for the new area.
            if (obj == null) 
                return;
            
            if (_area == obj)
                return;
                
            // Skips reference refreshes while the selector is rebuilt, so its check does not
            // reassign the reference; cleared after, so the user's next check counts.
            _hasSideChanged = true;
            
            _area = obj.Value;
            SequenceSelectorMarkerViewModel = _selectorMarkerViewModelGenerator.GenerateSelectorMarkerViewModel(_navigatorViewModel, SelectedCellId, Part, _controller, _area,ReferenceRefreshAction);
            _hasSideChanged = false;
        }

        public void Init(INavigatorViewModelCore navigatorViewModel, Guid selectedCellId, IMarkerController controller)
        {
            _navigatorViewModel = navigatorViewModel;
            _controller = controller;
            SelectedCellId = selectedCellId;
            Formats = _variableSequenceExpressionEvaluator.EvaluateFormats(Part);
            // Keeps the stored format, else takes the first available one, or null when there are
            // none. The setter also evaluates Text.
            SelectedFormat = Part.SelectedFormat ?? Formats?.FirstOrDefault();

            // Only Reference parts get a cell selector, and it is built for the current _area.
            if (Part.PartType == VariableType.Reference)
                SequenceSelectorMarkerViewModel = _selectorMarkerViewModelGenerator.GenerateSelectorMarkerViewModel(_navigatorViewModel, SelectedCellId, Part, _controller, _area, ReferenceRefreshAction);

            // Validity is taken from the Part's existing ReferenceId or Text before Text is
            // re-evaluated.
            IsValid = string.IsNullOrEmpty(ValidatePart());

            // This requires _controller.ViewModel to be non-null, so the controller passed to Init
            // must carry a marker view model.
            Text = _variableSequenceExpressionEvaluator.EvaluateText(Part,
                _controller.ViewModel.ComponentsViewModel.Select(x => x.Model).ToList(), _navigatorViewModel.OpenedDocument, _controller.ViewModel.OrderingNumber);
        }

        public StructDelegateCommand<int> SideChangedCommand { get; }

        private void ReferenceRefreshAction()
        {
            // The checked cells of the current side are collected; the method continues only when
            // exactly one is checked, so two checked cells change nothing.
            var checkedCell =
                _sequenceSelectorMarkerViewModel?.SequenceTargetCells.OfType<IVariableSequenceColumnViewModel>()
                    .Where(x => x.IsChecked && x.Area == _area).ToList();

            if(checkedCell== null || checkedCell.Count != 1)
                return;
            
            var cell = checkedCell.First();

            if (_hasSideChanged)
            {
                _hasSideChanged = false;
                return;
            }

            // First throws InvalidOperationException when no grid component matches the cell's
            // row, column and area.
            var component = _componentSettings.OfType<IGridComponentSettings>()
                .First(x => x.Row == cell.RowIndex && x.Col == cell.ColumnIndex && x.Area == _area);

            // A non-empty ReferenceId is what makes ValidatePart accept a Reference part.
            Part.ReferenceId = component.Id;

            Text = _variableSequenceExpressionEvaluator.EvaluateText(Part,
                _controller.ViewModel.ComponentsViewModel
                    .Select(x => x.Model).ToList(), _navigatorViewModel.OpenedDocument,
                _controller.ViewModel.OrderingNumber);
        }

        public ISequenceSelectorMarkerViewModel SequenceSelectorMarkerViewModel
        {
            get => _sequenceSelectorMarkerViewModel;
            set {
                _sequenceSelectorMarkerViewModel = value;
                RaisePropertyChanged(() => SequenceSelectorMarkerViewModel);
            }
        }

        /// <summary>
        /// Maps the part type to a localised title; types with no case get an empty name.
        /// </summary>
        private static string ResolveName(VariableType type)
        {
            switch (type)
            {
                case VariableType.MarkerSetName:
                    return Resources.VariableSequencePartMarkerSetNameTitle;
                case VariableType.ProjectName:
                    return Resources.VariableSequencePartProjectNameTitle;
                case VariableType.MarkerNumber:
                    return Resources.VariableSequencePartMarkerNumberTitle;
                case VariableType.Day:
                    return Resources.VariableSequencePartDayTitle;
                case VariableType.Month:
                    return Resources.VariableSequencePartMonthTitle;
                case VariableType.Year:
                    return Resources.VariableSequencePartYearTitle;
                case VariableType.Time:
                    return Resources.VariableSequencePartTimeTitle;
                case VariableType.Reference:
                    return Resources.VariableSequencePartFieldTitle;
                case VariableType.Text:
                    return Resources.VariableSequencePartTextTitle;
                default:
                    return string.Empty;
            }
        }

        public bool CanTypeText => Part.PartType == VariableType.Text;
        /// <summary>
        /// With null Formats the lifted comparison is false, so format choice is hidden.
        /// </summary>
        public bool CanFormat => Formats?.Count > 0;
        public bool IsReferenceVariable => Part.PartType == VariableType.Reference;

        public bool IsValid { get; private set; }
        public string Name { get; }
        public string Id { get; }
        public IVariableSequencePart Part { get; set; }

        /// <summary>
        /// The copy gets a copied Part and shares the settings, evaluator, generator and refresh
        /// callback, but Init is not called on it. The initialiser order matters: setting
        /// SelectedFormat re-evaluates Text, and the later Text assignment restores the source's
        /// text.
        /// </summary>
        public IVariableSequencePartViewModel Copy()
        {
            var copy = new VariableSequencePartViewModel(Part.Copy(), _componentSettings, _variableSequenceExpressionEvaluator, _selectorMarkerViewModelGenerator, _refreshAction)
            {
                Formats = Formats,
                SelectedFormat = SelectedFormat,
                Text = Text,
                SelectedCellId = SelectedCellId,
                IsValid = IsValid
            };
            
            return copy;
        }

        /// <summary>
        /// Only the "Text" column is validated; any other column name yields no error and marks the
        /// part valid.
        /// </summary>
        public string this[string columnName]
        {
            get {
                var errorString = string.Empty;
              
                switch (columnName)
                {
                    case "Text":
                        errorString = ValidatePart();
                        break;
                }
                IsValid = string.IsNullOrEmpty(errorString);
                return errorString;
            }
        }

        /// <summary>
        /// Reference parts need a non-empty ReferenceId and Text parts need non-empty text; every
        /// other part type is always valid.
        /// </summary>
        private string ValidatePart()
        {
            if (IsReferenceVariable)
            {
                if (Part.ReferenceId == Guid.Empty)
                    return Resources.VariableSequencePartReferenceFieldEmptyError;
            }
            else if (CanTypeText)
            {
                if (string.IsNullOrEmpty(Part.Text))
                    return Resources.VariableSequencePartTextFieldEmptyError;
            }

            return string.Empty;
        }

        /// <summary>
        /// No object-level error is reported; errors come only from the indexer.
        /// </summary>
        public string Error => null;
    }
}
