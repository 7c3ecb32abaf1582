/*
 * Holds one batch of command bytes for a Falcon device, tagged with its page and batch numbers, a
 * sent flag and the Y position of its last command. ExpectedReadCount is derived each time it is
 * read by counting newline bytes in the command buffer.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using global::Ralsalor.Printing.EngravingDevices.Services;

    public class FalconPrintBatch
    {
        private readonly List<byte> m_Commands = new List<byte>();
        /// <summary>
        /// -1 marks a page number, batch number or Y position that has not been assigned yet.
        /// </summary>
        private int m_PageNumber = -1;
        private int m_BatchNumber = -1;
        private bool m_IsAlreadySent;
        private decimal m_LastCommandYPosition = -1;

        public List<byte> Commands
        {
            get { return m_Commands; }
        }

        public int PageNumber
        {
            get { return m_PageNumber; }
            set { m_PageNumber = value; }
        }

        public int BatchNumber
        {
            get { return m_BatchNumber; }
            set { m_BatchNumber = value; }
        }

        public int ExpectedReadCount
        {
            get 
            { 
                // Counts every newline byte in the buffer. Three newline-terminated commands give
                // 3, and an empty batch gives 0.
                return Commands.Count(e => e == FalconNativeCommandService.WriteNewLineByte);
            }
        }

        public bool IsAlreadySent
        {
            get { return m_IsAlreadySent; }
            set { m_IsAlreadySent = value; }
        }

        public decimal LastCommandYPosition
        {
            get { return m_LastCommandYPosition; }
            set { m_LastCommandYPosition = value; }
        }
    }
}
