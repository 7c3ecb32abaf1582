/*
 * Exposes value-typed commands that change the superscript and subscript settings.
 */
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Business.Service
{
    public interface ITextIndexGroupService
    {
        StructDelegateCommand<Superscript> ChangeSuperscriptCommand { get; }
        StructDelegateCommand<Subscript> ChangeSubscriptCommand { get; }
    }
}
