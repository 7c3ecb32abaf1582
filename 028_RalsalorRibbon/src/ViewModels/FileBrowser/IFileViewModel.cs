/*
 * The base contract, carrying only a file name, that the file view models in this document extend.
 */
namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface IFileViewModel
    {
        string FileName { get; set; }
    }
}
