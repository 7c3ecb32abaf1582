/*
 * Layout for a new document: front rows and columns, back rows and columns, and whether the front
 * side is duplicated.
 */
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Core.Ribbon
{
    public interface INewDocumentBackstageDataTemplate : IDataTemplateNameProvider
    {
        int Rows { get; }
        int Cols { get; }
        int BackRows { get; }
        int BackColumns { get; }
        bool DuplicateFrontSide { get; }
    }
}
