namespace Ralsalor.Printing.EngravingDevices.Model
{
    /// <summary>
    /// Movement base class.
    /// </summary>
    public abstract class Movement : IMovement
    {
        private decimal m_X;
        private decimal m_Y;

        /// <summary>
        /// Initializes a new instance of the <see cref="Movement"/> class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        protected Movement(decimal x, decimal y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Gets or sets X coordinate.
        /// </summary>
        public decimal X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        /// <summary>
        /// Gets or sets Y coordinate.
        /// </summary>
        public decimal Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        /// <summary>
        /// Translate location.
        /// </summary>
        /// <param name="x">New X value.</param>
        /// <param name="y">New Y value.</param>
        public void Translate(decimal x, decimal y)
        {
            X += x;
            Y += y;
        }
    }
}
