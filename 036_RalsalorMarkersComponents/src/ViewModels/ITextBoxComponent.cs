/*
 * Exposes a WPF rich-text editor's document, caret, selection, visibility, load state and
 * selection/unload events as an interface.
 */
using System.Windows;
using System.Windows.Documents;

namespace Ralsalor.Markers.Components.ViewModels {
    public interface ITextBoxComponent {
        TextPointer CaretPosition { get; set; }
        /// <summary>
        /// The selection bounds are read-only here, so a selection can only be changed through
        /// Select.
        /// </summary>
        TextPointer SelectionStart { get; }
        TextPointer SelectionEnd { get; }
        void Select(TextPointer position1, TextPointer position2);
        FlowDocument Document { get; }
        Visibility Visibility { get; }
        event RoutedEventHandler SelectionChanged;
        event RoutedEventHandler Unloaded;
        bool IsLoaded { get; }
    }
}
