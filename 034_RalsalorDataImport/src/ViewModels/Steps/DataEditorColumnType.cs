/*
 * Tells a data-backed editor column apart from a constant string column.
 */
namespace Ralsalor.DataImport.ViewModels.Steps
{
    public enum DataEditorColumnType
    {
        DataColumn,
        ConstStringColumn
    }
}
