/*
 * Presents a variable sequence marker component to the view and holds its font and layout
 * properties, most of which raise a change notification only when the value differs. Init must
 * supply the marking document before Refresh, because Refresh passes it to the expression
 * evaluator to recompute the text of every sequence part. Refresh then joins the parts into the
 * displayed text, chooses the display and edit alignments, lets the navigator management service
 * pre-refresh this component, and finally runs the base refresh. The same Refresh is the handler
 * for the project explorer item-name event, so a rename re-evaluates the sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;
using Orientation = System.Windows.Controls.Orientation;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class VariableSequenceComponentViewModel : EditableGridComponentViewModel, IVariableSequenceComponentViewModel
    {
        /// <summary>
        /// Template for a WPF font family list: {0} is the requested family, and the embedded
        /// RalsalorSymbol font follows as a fallback for glyphs the first family lacks.
        /// </summary>
        private const string RALSALOR_SYMBOL_FONT_FORMAT = "{0}, /Ralsalor.Resources;Component/Fonts/#RalsalorSymbol"; 
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;
        private double _fontSize;
        private double _editFontSize;
        private Orientation _orientation;
        private string _fontColor;
        private string _fontFamily;
        private string _underline;
        private FontWeight _fontWeight;
        private FontStyle _fontStyle;
        private decimal _fontScaleX;
        private string _showText;
        private IMarkingDocument _document;
        private HorizontalAlignment _editAlignment;
        private bool _isInitialized;
        private readonly DelegateCommand _startEdit;

        public VariableSequenceComponentViewModel(
            IEventAggregator eventAggregator, 
            INavigatorManagementService navigatorManagementService, 
            IAddRemoveMarkerService addRemoveMarkerService, 
            IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator)
            : base(eventAggregator, navigatorManagementService, addRemoveMarkerService)
        {
            _navigatorManagementService = navigatorManagementService;
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            // Starting an edit only sets IsFocused to true.
            _startEdit = new DelegateCommand(StartEditCommandExecute);
            // Refresh is passed as the handler, so the event payload arrives as updateRibbon. When
            // GetEvent returns null, no subscription is made.
            eventAggregator.GetEvent<ProjectExplorerItemNameChangedEvent>()?.Subscribe(Refresh);
        }
        private void StartEditCommandExecute() => IsFocused = true;

        public override string DataTemplateName => "VariableSequenceComponentView";
        /// <summary>
        /// OrderingNumber and IsFocusable read through MarkerViewModel on each access. A read-only
        /// marker makes the component not focusable.
        /// </summary>
        public int OrderingNumber => MarkerViewModel.OrderingNumber;
        public bool IsFocusable => !MarkerViewModel.IsReadOnly;

        public bool IsInitialized
        {
            get => _isInitialized;
            private set => _isInitialized = value;
        }

        /// <summary>
        /// Stores the document that Refresh hands to the evaluator. Until this runs, Refresh passes
        /// null as the document.
        /// </summary>
        public void Init(IMarkingDocument document)
        {
            _document = document;
            IsInitialized = true;
        }
        public Orientation LineOrientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation == value) {
                    return;
                }
                _orientation = value;
                RaisePropertyChanged(() => LineOrientation);
            }
        }

        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                // Changes under 0.01 are ignored: assigning 12.005 while 12 is stored keeps 12 and
                // raises nothing.
                if (Math.Abs(_fontSize - value) < 0.01) {
                    return;
                }
                _fontSize = value;
                RaisePropertyChanged(() => FontSize);
            }
        }

        public double EditFontSize
        {
            get { return _editFontSize; }
            set
            {
                // Uses the same 0.01 tolerance as FontSize.
                if (Math.Abs(_editFontSize - value) < 0.01) {
                    return;
                }
                _editFontSize = value;
                RaisePropertyChanged(() => EditFontSize);
            }
        }

        public string FontFamily
        {
            get { return _fontFamily; }
            set
            {
                // The stored value is the composed fallback string, not the value assigned.
                // Assigning "Arial" makes the getter return "Arial,
                // /Ralsalor.Resources;Component/Fonts/#RalsalorSymbol". Reading the property and
                // writing it back therefore appends the fallback a second time.
                var font = string.Format(System.Globalization.CultureInfo.InvariantCulture, RALSALOR_SYMBOL_FONT_FORMAT, value);
                if (_fontFamily == font)  
                {
                    return;
                }
                _fontFamily = font;
                RaisePropertyChanged(() => FontFamily);
            }
        }
        public string FontColor
        {
            get { return _fontColor; }
            set
            {
                if (_fontColor == value)
                {
                    return;
                }
                _fontColor = value;
                RaisePropertyChanged(() => FontColor);
            }
        }
        public string Underline
        {
            get { return _underline; }
            set
            {
                if (value == _underline)
                {
                    return;
                }

                _underline = value;
                RaisePropertyChanged(() => Underline);
            }
        }

        public FontWeight FontWeight
        {
            get { return _fontWeight; }
            set
            {
                if (value.Equals(_fontWeight))
                {
                    return;
                }

                _fontWeight = value;
                RaisePropertyChanged(() => FontWeight);
            }
        }

        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set
            {
                if (value.Equals(_fontStyle))
                {
                    return;
                }
                _fontStyle = value;
                RaisePropertyChanged(() => FontStyle);
            }
        }

        /// <summary>
        /// Each read builds a new, empty collection, so it never carries characters from one read
        /// to the next.
        /// </summary>
        public ObservableCollection<ITextBoxCharViewModel> Chars => new ObservableCollection<ITextBoxCharViewModel>();

        public decimal FontScaleX
        {
            get { return _fontScaleX; }
            set
            {
                // Decimal compares exactly, so even the smallest change raises a notification.
                if (value == _fontScaleX)
                {
                    return;
                }

                _fontScaleX = value;
                RaisePropertyChanged(() => FontScaleX);
            }
        }

        public string ShowText
        {
            get { return _showText; }
            set
            {
                if (value == _showText)
                {
                    return;
                }

                _showText = value;
                RaisePropertyChanged(() => ShowText);
            }
        }

        public HorizontalAlignment EditAlignment
        {
            get { return _editAlignment; }
            set
            {
                // Unlike the other setters, there is no equality check here, so every assignment,
                // including the one in each Refresh, raises a notification.
                _editAlignment = value;
                RaisePropertyChanged(() => EditAlignment);
            }
        }

        public override DelegateCommand StartEdit => _startEdit;

        public override void Refresh(bool updateRibbon)
        {
            // Hidden components return at once and skip evaluation, the service pre-refresh and
            // the base refresh.
            if (IsHidden)
            {
                return;
            }
            var settings = Settings as IVariableSequenceSettings;
            // Settings of any other type also end the refresh before anything is updated.
            if (settings == null) {
                return;
            }

            // Each part's Text is overwritten with the evaluator's result. The list of component
            // models is rebuilt from MarkerViewModel for every part.
            foreach (var sequencePart in settings.Sequence) {
                sequencePart.Text = _variableSequenceExpressionEvaluator.EvaluateText(
                    sequencePart, 
                    MarkerViewModel.ComponentsViewModel.Select(e => e.Model).ToList(), 
                    _document, 
                    MarkerViewModel.OrderingNumber);
            }

            // Joins the freshly evaluated part texts with no separator.
            SetText(settings.GetText());
            // Centering applies only to Auto alignment with a positive frame width, and a missing
            // width counts as 0. For example, Auto with width 40 gives Center, Auto with no width
            // gives Left, and any other alignment gives Left.
            ShowAligment = settings.Alignment == Alignment.Auto &&
                           CalculateFrameWidth()
                               .GetValueOrDefault() > 0
                ? HorizontalAlignment.Center
                : HorizontalAlignment.Left;
            EditAlignment = DetermineEditAlignment(settings.Alignment, settings.VAlignment, settings.Orientation);
            // The service pre-refresh runs after the text and alignments are set and before the
            // base refresh.
            _navigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);
            base.Refresh(updateRibbon);
        }
    }
}
