/*
 * Holds one piece of connection data that callers can both read and replace.
 */
using Ralsalor.Business.Model.Connection;

namespace Ralsalor.Business.Service.Connections
{
    public interface IConnectionDataStorage
    {
        IConnectionData ConnectionData { get; set; }
    }
}
