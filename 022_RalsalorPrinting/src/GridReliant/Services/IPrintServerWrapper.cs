/*
 * Contract for listing every print queue, or fetching one queue by its name and server name.
 */
using Ralsalor.Printing.Models;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface IPrintServerWrapper
	{
		IEnumerable<IRalsalorPrintQueue> GetPrintersQueues();

		IRalsalorPrintQueue GetPrintQueue(string queueName, string printServerName);
	}
}
