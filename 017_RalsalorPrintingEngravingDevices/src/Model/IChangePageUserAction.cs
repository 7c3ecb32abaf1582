/*
 * A user action carrying a batch number, page number and document name.
 */
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.EngravingDevices.Model;
public interface IChangePageUserAction: IUserAction
{
    int BatchNumber { get; }
    int PageNumber { get; }
    string DocumentName { get; }
}
