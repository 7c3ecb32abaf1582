/*
 * Extends the Telerik ribbon combo box so typed text can be committed as a new value. Enter or
 * losing keyboard focus clears the selection when the text differs from the last selected item's
 * text, then pushes Text to its binding source; a selection change records that text and pushes it
 * too.
 */
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Ralsalor.CompositePresentation.Controls
{
    public class EditableRadRibbonComboBox : RadRibbonComboBox
    {
        /// <summary>
        /// Text captured at the last selection change, used to tell a typed value from the selected
        /// item.
        /// </summary>
        string selectedText;

        public EditableRadRibbonComboBox()
        {
            IsTextSearchEnabled = false;
            IsEditable = true;
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            base.OnTextChanged(oldValue, newValue);

            if (string.IsNullOrEmpty(newValue))
            {
                // Emptied text also clears the selection, so no stale item stays selected.
                SelectedIndex = -1;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!(e.Key == Key.Return || e.Key == Key.Enter))
                return;

            RemoveSelectionIfTextIsNewEnterValue();
            BindText();
        }

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            selectedText = Text;
            BindText();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            RemoveSelectionIfTextIsNewEnterValue();
            BindText();
        }

        void BindText()
        {
            var bindingExpression = GetBindingExpression(TextProperty);
            // Without a binding on Text, nothing is pushed.
            bindingExpression?.UpdateSource();
        }

        void RemoveSelectionIfTextIsNewEnterValue()
        {
            // The typed text is read before clearing the selection and written back afterward, so
            // it survives the deselection.
            var text = Text;
            if (SelectedItem != null && text == selectedText)
                return;
            SelectedIndex = -1;
            Text = text;
        }
    }
}
