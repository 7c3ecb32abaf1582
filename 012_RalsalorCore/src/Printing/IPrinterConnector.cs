/*
 * Disposable link to a printer, identified by a Guid, with busy and connected flags. Connect and
 * Disconnect manage the link. Send writes a whole byte buffer or a slice of one. SendAndRead reads
 * back either a fixed amount or an amount between a minimum and a maximum. SendAndReadMulti takes
 * a list of commands and returns a list of byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsalor.Core.Printing
{
    public interface IPrinterConnector : IDisposable
    {
        Guid Id { get; }

        bool IsBusy { get; }
        bool IsConnected { get; }

        bool Connect();
        void Disconnect();

        Task<int> Send(byte[] buffer);
        Task<int> Send(byte[] buffer, int offset, int count);

        Task<byte[]> SendAndRead(byte[] sendBuffer, int readAmount);
        Task<byte[]> SendAndRead(byte[] sendBuffer, int minReadAmount, int maxReadAmount);

        Task<IList<byte[]>> SendAndReadMulti(IList<IPrinterConnectorCommand> commands);
    }
}
