/*
 * Text cell data type that adds a fixed flag that can be set.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface IStaticTextCellDataTypeViewModel : ITextCellDataTypeViewModel
    {
        bool IsFixed { get; set; }
    }
}
