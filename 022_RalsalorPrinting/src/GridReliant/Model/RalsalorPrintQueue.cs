/*
 * Wraps a System.Printing queue behind the Ralsalor queue interface. Most members pass straight
 * through to the queue. The server name is read once when the object is built. Capabilities come
 * back as a new RalsalorPrintCapabilities. The DEVMODE bytes are stored here and filled from the
 * queue's user print ticket.
 */
using Ralsalor.Printing.Models;
using System.Printing;
using System.Printing.Interop;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;

namespace Ralsalor.Printing.GridReliant.Model
{
	public partial class RalsalorPrintQueue : IRalsalorPrintQueue
	{
		private readonly PrintQueue _queue;

		private readonly string _printServerName;

		private byte[] _devMode;

		public RalsalorPrintQueue(PrintQueue queue)
		{
			_queue = queue;
			// This is null when the queue reports no hosting server.
			_printServerName = _queue.HostingPrintServer?.Name;
		}

		public XpsDocumentWriter CreateXpsDocumentWriter(string description, PrintTicket printTicket)
		{
			return CreateXpsDocumentWriterCore(description, printTicket);
		}

		public PrintJobInfoCollection GetPrintJobInfoCollection()
		{
			return _queue.GetPrintJobInfoCollection();
		}

		public IRalsalorPrintCapabilities GetPrintCapabilities()
		{
			PrintCapabilities capabilities = _queue.GetPrintCapabilities();
			return new RalsalorPrintCapabilities(capabilities);
		}

		public string QueueDriverName => _queue.QueueDriver?.Name;

		public string QueuePortName => _queue.QueuePort?.Name;

		public string Name => _queue.Name;

		public string FullName => _queue.FullName;

		public string PrintServerName => _printServerName;

		public int ClientPrintSchemaVersion => _queue.ClientPrintSchemaVersion;

		/// <summary>
		/// This stays null until InitializeDevMode runs or a caller sets it.
		/// </summary>
		public byte[] DevMode
		{
			get
			{
				return _devMode;
			}
			set
			{
				_devMode = value;
			}
		}

		public void InitializeDevMode()
		{
			// The converter uses the queue's full name and client schema version. It turns the
			// user print ticket into DEVMODE bytes, with the user default as the base.
			using (PrintTicketConverter printTicketConverter = new PrintTicketConverter(_queue.FullName, _queue.ClientPrintSchemaVersion))
			{
				DevMode = printTicketConverter.ConvertPrintTicketToDevMode(_queue.UserPrintTicket, BaseDevModeType.UserDefault);
			}
		}

		private void HandleWritingPrintTicketRequired(object sender, WritingPrintTicketRequiredEventArgs e)
		{
			// Only the fixed document sequence level is replaced. Other levels keep their current
			// ticket.
			if (e.CurrentPrintTicketLevel != PrintTicketLevel.FixedDocumentSequencePrintTicket)
			{
				return;
			}
			e.CurrentPrintTicket = _queue.UserPrintTicket;
		}
	}
}
