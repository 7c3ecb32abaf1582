/*
 * Text marker component whose Refresh turns the current settings into displayable text and
 * per-character view models. Refresh first updates the variable/fixed flags and runs the base
 * refresh. For visible components it then has a data-source reader evaluate this view model
 * against the document stored by Init, sets the display and edit alignments, and rebuilds Chars
 * from Text. Focus handling differs from the base class. GotFocus and LostFocus only change Depth
 * and publish FocusChangedEvent, while a click or StartEdit sets IsFocused to true.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class TextBoxComponentViewModel : EditableGridComponentViewModel, ITextBoxComponentViewModel
    {
        /// <summary>
        /// Own references to the two services, which are also handed to the base constructor.
        /// </summary>
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IComponentDataSourceService _componentDataSourceService;

        private double _fontSize;
        private double _editFontSize;
        private System.Windows.Controls.Orientation _lineOrientation;
        public System.Windows.Controls.Orientation LineOrientation
        {
            get => _lineOrientation;
            set
            {
                if (_lineOrientation == value) return;
                _lineOrientation = value;
                RaisePropertyChanged();
            }
        }
        public double FontSize
        {
            get => _fontSize;
            set
            {
                // Changes under 0.01 count as equal, so near-identical sizes raise no
                // notification.
                if (Math.Abs(_fontSize - value) < 0.01) return;

                _fontSize = value;
                RaisePropertyChanged();
            }
        }
        public double EditFontSize
        {
            get => _editFontSize;
            set
            {
                if (Math.Abs(_editFontSize - value) < 0.01) return;

                _editFontSize = value;
                RaisePropertyChanged();
            }
        }

        public TextBoxComponentViewModel(IEventAggregator eventAggregator, IAddRemoveMarkerService addRemoveMarkerService, INavigatorManagementService navigatorManagementService, IComponentDataSourceService componentDataSourceService, Func<ISetFixedTextCommand> createSetFixedTextCommand)
            : base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, createSetFixedTextCommand)
        {
            _navigatorManagementService = navigatorManagementService;
            _componentDataSourceService = componentDataSourceService;
            // Underline is set before FontFamily; the FontFamily setter appends the symbol font
            // fallback to "RalsalorFont".
            Underline = string.Empty;
            FontSize = 3;
            EditFontSize = 3;
            // After the setter's formatting the stored value becomes "RalsalorFont,
            // /Ralsalor.Resources;Component/Fonts/#RalsalorSymbol".
            FontFamily = "RalsalorFont"; 
            FontColor = "Black";
            // Starts empty; CreateChars clears and refills it on each Refresh that gets past the
            // hidden and reader checks.
            Chars = new ObservableCollection<ITextBoxCharViewModel>(); 
            // StartEdit only sets IsFocused; through the base setter this publishes
            // SelectedMarkerEvent unless the marker is read-only.
            _startEdit = new DelegateCommand(InitProperties);
        }

        private void InitProperties()
        {
            IsFocused = true;
        }

        /// <summary>
        /// Unlike the base, IsFocused is left as it is, so the edit view stays up until EndEdit or
        /// another assignment clears it.
        /// </summary>
        public override void LostFocus(object sender, RoutedEventArgs e)
        {
            Depth = 5;            
            EventAggregator.GetEvent<FocusChangedEvent>().Publish(null);                       
        }
        /// <summary>
        /// No read-only check here, so FocusChangedEvent is published even for read-only markers,
        /// unlike the base GotFocus.
        /// </summary>
        public override void GotFocus(object sender, RoutedEventArgs e)
        {  
            Depth = 10;  
            EventAggregator.GetEvent<FocusChangedEvent>().Publish(this);
        }
        /// <summary>
        /// Depth is not changed by a click, only IsFocused, which the setter ignores for read-only
        /// markers.
        /// </summary>
        public override void OnClick(object sender, MouseButtonEventArgs e)
        {
            IsFocused = true;
        }

        private HorizontalAlignment _editAlignment;

        public HorizontalAlignment EditAlignment
        {
            get => _editAlignment;
            set
            {
                // No equality check: every assignment raises a notification, even with the same
                // value.
                _editAlignment = value;
                RaisePropertyChanged();
            }
        }

        private string _fontColor;
        public string FontColor
        {
            get => _fontColor;
            set
            {
                if (_fontColor == value) return;
                _fontColor = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<ITextBoxCharViewModel> _chars;

        public ObservableCollection<ITextBoxCharViewModel> Chars
        {
            get => _chars;
            // The setter raises no notification; Refresh updates the existing collection in place
            // instead of replacing it.
            set => _chars = value;
        }

        public override string DataTemplateName => _navigatorManagementService.GetTextBoxComponentDataTemplate(MarkerViewModel.PrinterId);

        public override void Refresh(bool updateRibbon)
        {
            // For non-text settings nothing happens, not even the base refresh.
            if (!(Settings is ITextBoxSettings textBoxSettings))
                return;

            // Computed before the hidden check, so these flags stay current even for hidden
            // components.
            IsVariable = _componentDataSourceService.IsVariable(Settings);
            IsFixed = _componentDataSourceService.IsFixed(Settings);

            base.Refresh(updateRibbon);

            // Hidden components skip evaluation and keep their previous Chars, which are not
            // cleared.
            if (IsHidden)
                return;
            
            var reader = _componentDataSourceService.GetReader(textBoxSettings);
            if (reader == null)
                return;

            // The reader gets this view model and the document stored by Init, which is null until
            // Init has run.
            reader.Evaluate(this, _document);

            _navigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

            // Example: Resize with frame width 40 gives Center; Resize without a frame gives a
            // null width, the lifted comparison null > 0 is false, so Left.
            ShowAligment = textBoxSettings.Alignment == Alignment.Resize && CalculateFrameWidth() > 0 ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            EditAlignment = DetermineEditAlignment(textBoxSettings.Alignment,
                textBoxSettings.VAlignment,
                textBoxSettings.Orientation);

            // Non-editable sources write the shown text into Text through SetTextNoHistory, so
            // Text follows the evaluated value while editable text is left to the user.
            if (!_componentDataSourceService.IsEditable(Settings)) SetTextNoHistory(ShowText);

            // Runs last so the character models use the Text, FontSize and FontFamily set above.
            CreateChars();
        }

        private void CreateChars()
        {
            // Cleared first, so a null Text or non-text settings leave an empty list.
            Chars.Clear();
            if (Text == null)
                return;

            if (!(Settings is ITextBoxSettings textBoxSettings))
                return;

            var chars = Text.ToCharArray();
            var height = Height;

            // Vertical text swaps Width in as the character height and reverses the order: "AB"
            // yields B then A, each rotated -90 by TextBoxCharViewModel.
            if (textBoxSettings.Orientation == Orientation.Vertical)
            {
                chars = chars.Reverse().ToArray();
                height = Width;
            }

            // The index decides spacing: index 0 gets no left margin. FontFamily already carries
            // the symbol fallback, and underline adds the underline font in front.
            Chars.AddRange(chars.Select((c, index) => new TextBoxCharViewModel(FontSize, height, textBoxSettings, c, index, FontFamily, MarkerViewModel.IsUnderline)));
        }

        private DelegateCommand _startEdit;

        public override DelegateCommand StartEdit => _startEdit; 

        private string _fontFamily;

        public string FontFamily
        {
            get => _fontFamily;
            set
            {
                // The fallback is appended before comparing, so assigning the same base name twice
                // yields equal strings and no second notification.
                var val = String.Format(CultureInfo.InvariantCulture, "{0}, /Ralsalor.Resources;Component/Fonts/#RalsalorSymbol", value);
                if (_fontFamily == val) return;
                _fontFamily = val;
                RaisePropertyChanged();
            }
        }

        private string _underLine;

        public string Underline
        {
            get => _underLine;
            set
            {
                if (value == _underLine) return;
                _underLine = value;
                RaisePropertyChanged();
            }
        }

        private FontWeight _fontWeight;
        public FontWeight FontWeight
        {
            get => _fontWeight;
            set
            {
                // FontWeight and FontStyle are structs and are compared with Equals.
                if (value.Equals(_fontWeight)) return;
                _fontWeight = value;
                RaisePropertyChanged();
            }
        }

        private FontStyle _fontStyle;
        public FontStyle FontStyle
        {
            get => _fontStyle;
            set
            {
                if (value.Equals(_fontStyle)) return;
                _fontStyle = value;
                RaisePropertyChanged();
            }
        }

        private decimal _fontScale;

        public decimal FontScaleX
        {
            get => _fontScale;
            set
            {
                if (value == _fontScale) return;
                _fontScale = value;
                RaisePropertyChanged();
            }
        }

        private string _showText;

        public string ShowText
        {
            get => _showText;
            set
            {
                if (value == _showText) return;
                _showText = value;
                RaisePropertyChanged();
            }
        }

        public int OrderingNumber => MarkerViewModel.OrderingNumber;
        private IMarkingDocument _document;

        public void Init(IMarkingDocument document)
        {
            _document = document;
        }

        public bool IsFocusable => !MarkerViewModel.IsReadOnly;

        private bool _isVariable;

        public bool IsVariable
        {
            get => _isVariable;
            set
            {
                // No equality check, so each Refresh raises a notification even when the flag is
                // unchanged.
                _isVariable = value;
                RaisePropertyChanged();
            }
        }
    }
}
