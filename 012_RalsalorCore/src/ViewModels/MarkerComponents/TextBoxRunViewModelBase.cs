/*
 * Holds one run of text in a chain linked through PreviousInline and NextInline. Caret, text and
 * absolute positions are computed recursively by walking back through PreviousInline, and each run
 * takes its text length plus two extra caret slots. A user-side text set raises
 * PropertyChangedWithRefreshEventArgs with true. SetTextProgrammatically changes the text
 * silently, and TextUpdatedProgrammatically later announces it with false. TextPropertyChanged
 * wraps PropertyChanged and records its handlers so ClearTextPropertyChanged can detach them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Mvvm;
using Ralsalor.Core.Events.Args;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public abstract class TextBoxRunViewModelBase : BindableBase, ITextBoxRunViewModel, ITextBoxRunModel, IAbsolutePositionModel
    {
        /// <summary>
        /// Handlers added through TextPropertyChanged, kept so they can be unsubscribed from
        /// PropertyChanged in one call.
        /// </summary>
        private readonly IList<PropertyChangedEventHandler> _handlers;
        public abstract BaselineAlignment BaselineAlignment { get; }

        protected TextBoxRunViewModelBase(string text)
        {
            _value = text;
            _handlers = new List<PropertyChangedEventHandler>();
        }

        // Double assigning of handlers, with this implementation would result in double update
        public event PropertyChangedEventHandler TextPropertyChanged
        {
            add
            {
                // Debuging purpose
                if (_handlers.Count > 0)
                {
                    Console.WriteLine("More that one handle was assigned");
                }

                PropertyChanged += value;
                _handlers.Add(value);
            }
            remove
            {
                PropertyChanged -= value;
                _handlers.Remove(value);
            }
        }

        public void ClearTextPropertyChanged()
        {
            foreach (var handler in _handlers)
            {
                PropertyChanged -= handler;
            }
        }

        /// <summary>
        /// The extra caret positions each run occupies beyond its text; AbsoluteLength and
        /// CaretOffset both add this value.
        /// </summary>
        private const int CaretOffsetBetweenInLines = 2;

        private string _value;
        public string TextValue
        {
            get { return _value; }
            set { SetText(value, true); }
        }

        public int TextValueLength => TextValue?.Length ?? 0;

        private void SetText(string value, bool onPropertyChange)
        {
            // PrevValue is captured only while it is null. It then keeps the text from before the
            // first change until something resets it, and the comparison below checks against that
            // value.
            if (PrevValue == null)
            {
                PrevValue = _value;
            }
            _value = value;
            if (onPropertyChange && PrevValue != _value)
                OnPropertyChanged(new PropertyChangedWithRefreshEventArgs(nameof(TextValue), true));
        }

        /// <summary>
        /// Example: run A("ab") followed by run B("xyz"). A is 0, and B is 0 + 2 + 2 = 4. Each read
        /// walks the whole chain back to the first run.
        /// </summary>
        public int CaretOffset => (PreviousInline == null) ? 0 : (PreviousInline.CaretOffset + PreviousInline.TextValueLength + CaretOffsetBetweenInLines);

        /// <summary>
        /// This counts text only, with no caret slots, so B in the example above gets 0 + 2 = 2.
        /// </summary>
        public int TextOffset => (PreviousInline == null) ? 0 : (PreviousInline.TextOffset + PreviousInline.TextValueLength);

        public ITextBoxRunViewModel PreviousInline { get; set; }

        public ITextBoxRunViewModel NextInline { get; set; }

        public string PrevValue { get; set; }

        /// <summary>
        /// For A("ab"): start 1, content 2 to 3, end 1 + 4 - 1 = 4. B then starts at 4 + 1 = 5,
        /// directly after A's end.
        /// </summary>
        public int AbsoluteStartPosition => CaretOffset + 1;
        public int AbsoluteEndPosition => AbsoluteStartPosition + AbsoluteLength - 1;
        public int AbsoluteContentStartPosition => AbsoluteStartPosition + 1;
        public int AbsoluteContentEndPosition => AbsoluteContentStartPosition + TextValueLength - 1;
        public int AbsoluteLength => TextValueLength + CaretOffsetBetweenInLines;

        public void TextUpdatedProgrammatically()
        {
            OnPropertyChanged(new PropertyChangedWithRefreshEventArgs(nameof(TextValue), false));
        }

        public void SetTextProgrammatically(string text)
        {
            SetText(text, false);
        }
    }
}
