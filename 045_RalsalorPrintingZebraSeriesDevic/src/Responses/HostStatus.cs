namespace Ralsalor.Printing.ZebraSeriesDevices.Responses
{
    /// <summary>
    /// The printer's reply to the host status query. The parser hands the flags over in the order
    /// it reads them from the reply: paper out (byte 5), buffer full (byte 18), ribbon out (byte
    /// 45), head open (byte 43) and pause (byte 7), then the labels left in the batch (bytes 55 to
    /// 62) and the formats waiting in the receive buffer (bytes 14 to 16).
    /// </summary>
    public class HostStatus
    {
        public HostStatus(bool paperOut, bool bufferFull, bool ribbonOut, bool headOpen, bool paused, int labelsInBatch, int formatsInReceiveBuffer)
        {
            PaperOut = paperOut;
            BufferFull = bufferFull;
            RibbonOut = ribbonOut;
            HeadOpen = headOpen;
            Paused = paused;
            LabelsInBatch = labelsInBatch;
            FormatsInReceiveBuffer = formatsInReceiveBuffer;
        }

        public bool PaperOut { get; }

        public bool BufferFull { get; }

        public bool RibbonOut { get; }

        public bool HeadOpen { get; }

        public bool Paused { get; }

        public int LabelsInBatch { get; }

        public int FormatsInReceiveBuffer { get; }
    }
}
