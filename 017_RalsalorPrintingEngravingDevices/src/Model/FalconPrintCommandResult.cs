/*
 * Collects the batches of a Falcon print command in order; the list is created once and filled by
 * callers.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    using System.Collections.Generic;

    public class FalconPrintCommandResult
    {
        private readonly List<FalconPrintBatch> m_Batches = new List<FalconPrintBatch>();

        public List<FalconPrintBatch> Batches
        {
            get { return m_Batches; }
        }
    }
}
