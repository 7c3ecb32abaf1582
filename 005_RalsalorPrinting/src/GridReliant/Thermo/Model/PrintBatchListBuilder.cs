/*
 * Groups printer command bytes into batches capped at maxBufferSize. A new batch starts when the
 * next whole command would overflow the current one, so a command is never split across batches.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Thermo.Model {
    public class PrintBatchListBuilder {
        private readonly int maxBufferSize;
        private readonly List<byte> command;
        private readonly List<byte[]> printBatches;

        public PrintBatchListBuilder(int maxBufferSize) {
            this.maxBufferSize = maxBufferSize;
            this.command = new List<byte>();
            this.printBatches = new List<byte[]>();
        }

        public void AddCommand(byte[] command) {
            if (maxBufferSize == 0) {
                this.command.AddRange(command);
                return;
            }
            if (this.command.Count + command.Length <= maxBufferSize) {
                this.command.AddRange(command);
                return;
            }
            // Example with a limit of 10: after commands of 4 and 5 bytes the buffer holds 9, and
            // a 3-byte command would make 12, so the 9 bytes become a batch and the buffer
            // restarts with the 3.
            printBatches.Add(this.command.ToArray());
            this.command.Clear();
            this.command.AddRange(command);
        }

        public List<byte[]> Build() {
            if (command.Any()) {
                printBatches.Add(command.ToArray());
            }
            if (!printBatches.Any()) {
                // Guarantees the caller at least one batch, even when no bytes were added.
                printBatches.Add(new byte[] { });
            }
            return printBatches;
        }
    }
}
