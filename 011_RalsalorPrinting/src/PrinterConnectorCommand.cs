/*
 * Holds one printer command (bytes to send, read and write sizes, optional hooks) and runs it
 * through send functions supplied by the caller. Run calls PreAction first and stops if it
 * refuses. It then either sends Buffer and reads a reply into ReadBuffer for Predicate to check,
 * or sends a slice of Buffer without reading.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core;

namespace Ralsalor.Printing.Models
{
    public class PrinterConnectorCommand : IPrinterConnectorCommand
    {
        private bool needResult;
        private byte[] buffer;
        private byte[] readBuffer;
        private int readAmount;
        private int writeAmount;
        private int maxReadAmount;
        private int offset;
        private int postCommandDelay;
        private Func<IList<byte>, bool> predicate;
        private Func<bool> preAction;

        public bool NeedResult
        {
            get { return this.needResult; }
            set { this.needResult = value; }
        }

        public byte[] Buffer
        {
            get { return this.buffer; }
            set { this.buffer = value; }
        }

        public byte[] ReadBuffer
        {
            get { return this.readBuffer; }
            set { this.readBuffer = value; }
        }

        public int ReadAmount
        {
            get => this.readAmount;
            set => this.readAmount = value;
        }

        public int WriteAmount
        {
            get => this.writeAmount;
            set => this.writeAmount = value;
        }

        public int MaxReadAmount
        {
            get => this.maxReadAmount;
            set => this.maxReadAmount = value;
        }

        public int Offset
        {
            get => this.offset;
            set => this.offset = value;
        }

        /// <summary>
        /// Milliseconds the connector waits after this command before it runs the next one.
        /// </summary>
        public int PostCommandDelay
        {
            get => this.postCommandDelay;
            set => this.postCommandDelay = value;
        }

        public Func<IList<byte>, bool> Predicate
        {
            get => this.predicate;
            set => this.predicate = value;
        }

        public Func<bool> PreAction
        {
            get => this.preAction;
            set => this.preAction = value;
        }

        public PrinterConnectorCommand()
        {
            // A new command expects a reply unless NeedResult is set to false.
            this.NeedResult = true;
        }

        /// <summary>
        /// Returns false only when PreAction or Predicate rejects; the count returned by sendFunc
        /// is not checked.
        /// </summary>
        public bool Run(Func<byte[], int, int, byte[]> sendAndReadFunc, Func<byte[], int, int, int> sendFunc)
        {
            if (this.PreAction != null && !this.PreAction())
            {
                return false;
            }

            if (this.NeedResult)
            {
                // MaxReadAmount of zero falls back to ReadAmount as the reply capacity, e.g.
                // ReadAmount 4 and MaxReadAmount 0 give 4.
                int bufferLength = this.MaxReadAmount == 0 ? this.ReadAmount : this.MaxReadAmount;
                // Offset and WriteAmount play no part on this path; the whole Buffer is passed.
                this.ReadBuffer = sendAndReadFunc(this.Buffer, this.ReadAmount, bufferLength);
                // With no Predicate any reply is accepted, and ReadBuffer keeps the reply even
                // when it is rejected.
                if (this.Predicate != null && !this.Predicate(this.ReadBuffer))
                {
                    return false;
                }
            }
            else
            {
                // A WriteAmount of zero means the rest of Buffer from Offset, worked out on each run
                // without changing WriteAmount.
                int amount = (this.WriteAmount == 0) ? this.Buffer.Length - this.Offset : this.WriteAmount;
                // For example, a Buffer of 10 bytes with Offset 3 and WriteAmount 0 sends 7 bytes
                // starting at index 3.
                sendFunc(this.Buffer, this.Offset, amount);
            }

            return true;
        }
    }
}
