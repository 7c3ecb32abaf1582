/*
 * Holds a growing byte batch with two counters and four command byte sequences; TotalCount changes
 * only through Increment, and the four command lists stay null until a caller assigns them.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public class RalsalorBatchContainer
    {
        public int BatchCount { get; set; }
        public int TotalCount { get; private set; }

        public List<byte> Batch { get; set; }

        public IList<byte> DocumentTemplateCommandsSet { get; set; }
        public IList<byte> NewPageCommand { get; set; }
        public IList<byte> DeleteAllCommand { get; set; }
        public IList<byte> PrintCommand { get; set; }

        public RalsalorBatchContainer()
        {
            BatchCount = 0;
            TotalCount = 0;
            Batch = new List<byte>();
        }

        /// <summary>
        /// Adds length to the running TotalCount without touching BatchCount or Batch.
        /// </summary>
        public void Increment(int length)
        {
            TotalCount += length;
        }
    }
}
