/*
 * Priority of new-document options. By implicit numbering, None is 0, MediaSelection is 1 and
 * ExcelImport is 2.
 */
namespace Ralsalor.Ribbon.Models
{
    public enum NewDocumentOptionPriorities
    {
        None = 0,

        MediaSelection,

        ExcelImport
    }
}
