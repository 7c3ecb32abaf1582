/*
 * Serves as the view model for a text box component on a marker. It exposes font, colour,
 * alignment and character properties for a view to bind to. Refresh reads the component's settings
 * through the data source service, lets the settings' reader evaluate this view model against the
 * document stored by Init, and derives the alignments. It then syncs inline content when the
 * component is not editable and rebuilds the per-character collection. Focus handlers change Depth
 * and publish FocusChangedEvent so listeners learn which component is focused.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Markers.Components.Enums;
using Orientation = System.Windows.Controls.Orientation;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Markers.Components.ViewModels
{
    public class TextBoxComponentViewModel : EditableGridComponentViewModel, ITextBoxComponentViewModel
    {

        /// <summary>
        /// The {0} slot takes the caller's font name. The part after the comma uses WPF's font URI
        /// form to reach a font embedded in the resources assembly.
        /// </summary>
        private const string RalsalorSymbolFontDirTemplate = "{0}, /Ralsalor.Resources;Component/Fonts/#RalsalorSymbol";

        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IComponentDataSourceService _componentDataSourceService;

        private double _fontSize;
        private double _editFontSize;
        private Orientation _lineOrientation;
        private string _fontColor;
        private ObservableCollection<ITextBoxCharViewModel> _chars;
        private readonly DelegateCommand _startEditionCommand;
        private string _fontFamily;
        private string _underline;
        private FontWeight _fontWeight;
        private decimal _fontScaleX;
        private FontStyle _fontStyle;
        private ITextViewModel _showText;
        private TextAlignment _textAlignment;
        private IMarkingDocument _document;
        private bool _isVariable;
        private int _editPageWidth;
        private ITextLinesInformationViewModel _textLines;


        public Orientation LineOrientation
        {
            get => _lineOrientation;
            set
            {
                if (_lineOrientation == value)
                    return;
                _lineOrientation = value;
                RaisePropertyChanged(nameof(LineOrientation));
            }
        }

        public double FontSize
        {
            get => _fontSize;
            set
            {
                // Differences under 0.01 count as equal, so setting 3.004 while the size is 3.0
                // raises no notification.
                if (Math.Abs(_fontSize - value) < 0.01)
                    return;
                _fontSize = value;
                RaisePropertyChanged(nameof(FontSize));
            }
        }

        public double EditFontSize
        {
            get => _editFontSize;
            set
            {
                if (Math.Abs(_editFontSize - value) < 0.01)
                    return;
                _editFontSize = value;
                RaisePropertyChanged(nameof(EditFontSize));
            }
        }

        public int EditPageWidth
        {
            get => _editPageWidth;
            set
            {
                if (value == _editPageWidth)
                    return;
                _editPageWidth = value;
                RaisePropertyChanged(nameof(EditPageWidth));
            }
        }

        /// <summary>
        /// Services are handed to the base class as well. Only the navigator and data source
        /// services are kept here, for template lookup and Refresh.
        /// </summary>
        public TextBoxComponentViewModel(IEventAggregator eventAggregator, IAddRemoveMarkerService addRemoveMarkerService, INavigatorManagementService navigatorManagementService, IComponentDataSourceService componentDataSourceService, IFixedTextCommandService fixedTextCommandService, ITextChangedService textChangedService, IClipboardServiceWrapper clipboardServiceWrapper)
            : base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, fixedTextCommandService, clipboardServiceWrapper, textChangedService)
        {
            _navigatorManagementService = navigatorManagementService;
            _componentDataSourceService = componentDataSourceService;

            // Model starts as an empty TextViewModel, so UpdateChars can read Model.JoinedValue
            // before any reader has run.
            Model = new TextViewModel(null);
            Underline = string.Empty;
            FontSize = 3d;
            EditFontSize = 3d;
            // This goes through the FontFamily setter, so the default name is stored already
            // formatted with the symbol font fallback.
            FontFamily = DefaultState.FontFamily;
            FontColor = DefaultState.FontColor;
            Chars = new ObservableCollection<ITextBoxCharViewModel>();
            // Starting an edit only sets IsFocused; GotFocus then does the depth change and
            // publishes the event.
            _startEditionCommand = new DelegateCommand(() =>
            {
                IsFocused = true;
            });
        }


        /// <summary>
        /// While focused, Depth is 10; losing focus drops it back to 5. Publishing null tells
        /// subscribers that no text box holds focus.
        /// </summary>
        public override void LostFocus(object sender, RoutedEventArgs e)
        {
            Depth = 5;
            EventAggregator.GetEvent<FocusChangedEvent>().Publish(null);
        }

        public override void GotFocus(object sender, RoutedEventArgs e)
        {
            Depth = 10;
            EventAggregator.GetEvent<FocusChangedEvent>().Publish(this);
        }

        public override void OnClick(object sender, MouseButtonEventArgs e)
        {
            IsFocused = true;
        }

        /// <summary>
        /// There is no equality check here, so every Refresh raises TextAlignment changed even when
        /// the value is unchanged.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get => _textAlignment;
            set
            {
                _textAlignment = value;
                RaisePropertyChanged(nameof(TextAlignment));
            }
        }

        public string FontColor
        {
            get => _fontColor;
            set
            {
                if (_fontColor == value)
                    return;
                _fontColor = value;
                RaisePropertyChanged(nameof(FontColor));
            }
        }

        /// <summary>
        /// The setter raises no change notification. UpdateChars therefore clears and refills the
        /// existing instance instead of assigning a new one.
        /// </summary>
        public ObservableCollection<ITextBoxCharViewModel> Chars
        {
            get => _chars;
            set => _chars = value;
        }

        public override string DataTemplateName
        {
            get => _navigatorManagementService.GetTextBoxComponentDataTemplate(MarkerViewModel.PrinterId);
        }

        /// <summary>
        /// Refreshing without the refreshParent argument always refreshes the parent too.
        /// </summary>
        public override void Refresh(bool updateRibbon)
        {
            Refresh(updateRibbon, true);
        }

        public override void Refresh(bool updateRibbon, bool refreshParent)
        {
            var textBoxSettings = Settings as ITextBoxSettings;
            // For settings that are not text box settings, Refresh does nothing at all, not even
            // the base refresh.
            if (textBoxSettings == null)
                return;

            // Both flags are set before the base refresh and before the hidden check, so they stay
            // current even when a hidden component returns early.
            IsVariable = _componentDataSourceService.IsVariable(Settings);
            IsFixed = _componentDataSourceService.IsFixed(Settings);
            base.Refresh(updateRibbon, refreshParent);
            if (IsHidden)
                return;

            var reader = _componentDataSourceService.GetReader(textBoxSettings);
            if (reader == null)
                return;

            // The document comes from Init; if Init was never called, the reader receives null.
            reader.Evaluate(this, _document);


            _navigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);
            // Center is chosen only for block-justified text with a positive frame width. Block
            // justify with a frame width of 0 falls back to Left.
            ShowAligment = textBoxSettings.Alignment == Alignment.BlockJustify && CalculateFrameWidth() > 0 ? HorizontalAlignment.Center : HorizontalAlignment.Left;

            TextAlignment = DetermineTextAlignment(textBoxSettings.Alignment, textBoxSettings.VAlignment,
                                                    textBoxSettings.Orientation);

            // Only non-editable components push the evaluated inline content to the base, and they
            // do it without adding a history entry.
            if (!_componentDataSourceService.IsEditable(Settings))
            {
                base.SyncInlineDataNoHistory(ShowText.InlineContent, refreshParent);
            }

            // This runs last so the characters reflect the value the reader just evaluated.
            UpdateChars();
        }

        /// <summary>
        /// Rebuilds Chars with one TextBoxCharViewModel per character of Model.JoinedValue, passing
        /// each one the current font size, family and underline flag.
        /// </summary>
        private void UpdateChars()
        {
            // The clear comes before the early return, so a null value or wrong settings type
            // leaves Chars empty rather than stale.
            Chars.Clear();

            if (Model.JoinedValue == null || !(Settings is ITextBoxSettings settings))
                return;

            var height = Height;
            var chars = Model.JoinedValue.ToCharArray().AsEnumerable();
            // Right orientation reverses the characters and swaps in Width as the height. For
            // example, "AB" yields B at index 0 and A at index 1, each sized against Width.
            if (settings.Orientation == Norbeza.Core.Components.Enums.Orientation.Right)
            {
                chars = chars.Reverse();
                height = Width;
            }

            Chars.AddRange(
            chars.Select((i, index) => new TextBoxCharViewModel(FontSize, height, settings, i, index, FontFamily, MarkerViewModel.IsUnderline)));
        }

        /// <summary>
        /// Base-class edit requests resolve to the single command built in the constructor.
        /// </summary>
        public override DelegateCommand StartEdit
        {
            get { return _startEditionCommand; }
        }

        public ITextLinesInformationViewModel TextLines
        {
            get { return _textLines; }
            // Unlike the other properties, this one raises its notification through SetProperty.
            set { this.SetProperty(ref _textLines, value); }
        }


        public string FontFamily
        {
            get => _fontFamily;
            set
            {
                // The stored value is the formatted font string with the RalsalorSymbol resource
                // appended as a fallback, so the getter never returns the value that was set. The
                // equality check compares the formatted strings; comparing the raw value would
                // never match and would raise PropertyChanged on every assignment.
                string newName = string.Format(CultureInfo.InvariantCulture, RalsalorSymbolFontDirTemplate, value);
                if (_fontFamily == newName)
                    return;
                _fontFamily = newName;
                RaisePropertyChanged(nameof(FontFamily));
            }
        }

        public string Underline
        {
            get => _underline;
            set
            {
                if (value == _underline)
                    return;
                _underline = value;
                RaisePropertyChanged(nameof(Underline));
            }
        }

        public FontWeight FontWeight
        {
            get => _fontWeight;
            set
            {
                // FontWeight and FontStyle are WPF structs compared with Equals, so assigning an
                // equal weight or style raises nothing.
                if (value.Equals(_fontWeight)) return;
                _fontWeight = value;
                RaisePropertyChanged(nameof(FontWeight));
            }
        }

        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set
            {
                if (value.Equals(_fontStyle)) return;
                _fontStyle = value;
                RaisePropertyChanged(nameof(FontStyle));
            }
        }

        public decimal FontScaleX
        {
            get => _fontScaleX;
            set
            {
                if (value == _fontScaleX)
                    return;
                _fontScaleX = value;
                RaisePropertyChanged(nameof(FontScaleX));
            }
        }

        /// <summary>
        /// Refresh reads ShowText.InlineContent for non-editable components. Assigning a new
        /// ShowText raises no notification.
        /// </summary>
        public ITextViewModel ShowText
        {
            get => _showText;
            set => _showText = value;
        }

        /// <summary>
        /// Read from MarkerViewModel on every access and never notified, so bindings see changes
        /// only when they re-read it.
        /// </summary>
        public int OrderingNumber => MarkerViewModel.OrderingNumber;

        /// <summary>
        /// Must precede Refresh for the reader to evaluate against a document; calling it again
        /// replaces the stored document.
        /// </summary>
        public void Init(IMarkingDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Follows the marker's read-only flag on every read; a read-only marker makes the text box
        /// unfocusable.
        /// </summary>
        public bool IsFocusable => !MarkerViewModel.IsReadOnly;

        /// <summary>
        /// Always raises a notification, because Refresh assigns this on every call whether or not
        /// the value changed.
        /// </summary>
        public bool IsVariable
        {
            get => _isVariable;
            set
            {
                _isVariable = value;
                RaisePropertyChanged(nameof(IsVariable));
            }
        }


    }
}
