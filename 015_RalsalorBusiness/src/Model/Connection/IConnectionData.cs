/*
 * Describes a data connection: a read-only connection type, plus a settable file path, lock stream
 * and read-only flag.
 */
namespace Ralsalor.Business.Model.Connection {
    using System.IO;

    public interface IConnectionData
    {
        ConnectionType Type { get; }
        string FilePath { get; set; }
        Stream Lock { get; set; }
        bool IsReadonly { get; set; }
    }
}
