/*
 * One part of an editor column: a data or constant-text column with an index, name and text, plus
 * optional padding by a character on a chosen side. Copy returns the concrete
 * DataEditorColumnViewModel type.
 */
namespace Ralsalor.DataImport.ViewModels.Steps
{
    public interface IDataEditorColumnViewModel
    {
        bool CanManagePadding { get; }
        bool CanTypeText { get; }
        DataEditorColumnType ColumnType { get; }
        int Index { get; }
        bool IsLeftPadding { get; set; }
        bool IsPaddingEnabled { get; set; }
        string Name { get; set; }
        char PaddingChar { get; set; }
        System.Collections.ObjectModel.ObservableCollection<PaddingDirection> PaddingDirections { get; }
        string Text { get; set; }

        DataEditorColumnViewModel Copy();
    }
}
