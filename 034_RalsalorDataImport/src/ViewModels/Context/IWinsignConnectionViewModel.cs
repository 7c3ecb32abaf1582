/*
 * Winsign connection: adds a printer id, a file name and a group name to the base connection.
 */
namespace Ralsalor.DataImport.ViewModels.Context
{
    public interface IWinsignConnectionViewModel
        :IConnectionViewModel
    {
        int PrinterId { get; set; }

        string FileName { get; set; }

        string GroupName { get; set; }
    }
}
