namespace Ralsalor.Printing.EngravingDevices.Model
{
    using Ralsalor.Core.Printing;

    /// <summary>
    /// Tracks the progress of one print run over the command result's batches.
    /// </summary>
    public class FalconPrintStepStatus:IPrintStepStatus
    {
        /// <summary>
        /// Only BatchNumber is locked, so it can be read and written from different threads; the
        /// other fields are not locked.
        /// </summary>
        private readonly object m_BatchNumberLocker = new object();
        private int m_BatchNumber = -1;
        private readonly FalconPrintCommandResult m_CommandResult;
        private bool m_Finished;
        private bool m_IsSucceeded;
        private bool m_IsPreparing;
        private IPrinterStatus m_Status;

        /// <summary>
        /// Initializes a new instance of the <see cref="FalconPrintStepStatus"/> class.
        /// </summary>
        /// <param name="commandResult">The command result.</param>
        public FalconPrintStepStatus(FalconPrintCommandResult commandResult)
        {
            m_CommandResult = commandResult;
        }

        public FalconPrintCommandResult CommandResult
        {
            get { return m_CommandResult; }
        }

        public bool Finished
        {
            get { return m_Finished; }
            set { m_Finished = value; }
        }

        public bool IsSucceeded
        {
            get { return m_IsSucceeded; }
            set { m_IsSucceeded = value; }
        }

        /// <summary>
        /// Gets a value indicating whether printing process actually started.
        /// </summary>
        public bool IsStarted
        {
            // A batch number of 0 or more counts as started. The backing field starts at -1,
            // so this is false until a batch number is set.
            get { return BatchNumber >= 0; }
        }

        public bool IsPreparing
        {
            get { return m_IsPreparing; }
            set { m_IsPreparing = value;}
        }

        public IPrinterStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        
        public int BatchNumber
        {
            get
            {
                lock (m_BatchNumberLocker)
                {
                    return m_BatchNumber;
                }
            }
            set
            {
                lock (m_BatchNumberLocker)
                {
                    m_BatchNumber = value;
                }
            }
        }

        public int PageNumber { get; set; }

        public bool WaitForPageFinished { get; set; }

        /// <summary>
        /// -1 means no page change notification has been issued yet.
        /// </summary>
        public int PageChangeNotificationBatchNumber { get; set; } = -1;

        /// <summary>
        /// Gets the current batch.
        /// </summary>
        public FalconPrintBatch GetCurrentBatch()
        {
            // This throws when BatchNumber is outside the batch list, for example -1 or past the
            // end.
            return CommandResult.Batches[BatchNumber];
        }
    }
}
