namespace Ralsalor.Printing.EngravingDevices.Model
{
    /// <summary>
    /// Black pixel span.
    /// </summary>
    public sealed class BlackPixelSpan
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlackPixelSpan"/> class.
        /// </summary>
        /// <param name="startX">Start X coordinate.</param>
        /// <param name="endX">End X coordinate.</param>
        public BlackPixelSpan(int startX, int endX)
        {
            StartX = startX;
            EndX = endX;
        }

        /// <summary>
        /// Gets start X coordinate.
        /// </summary>
        /// <value>Start X coordinate.</value>
        public int StartX { get; private set; }

        /// <summary>
        /// Gets end X coordinate.
        /// </summary>
        /// <value>End X coordinate.</value>
        public int EndX { get; private set; }

        /// <summary>
        /// Reverse span.
        /// </summary>
        public void Reverse()
        {
            // Both values are read before either is written, so the swap never sees a half-updated
            // span.
            int currentEndX = EndX;
            int currentStartX = StartX;
            StartX = currentEndX;
            EndX = currentStartX;
        }

        /// <summary>
        /// Normalize span. Make EndX all coordinates inclusive.
        /// </summary>
        public void Normalize()
        {
            // Turns an inclusive end into an exclusive one by adding one. For example, a span 3..7
            // becomes 3..8. Calling it twice moves the end twice, so call it once per span.
            EndX++;
        }
    }
}
