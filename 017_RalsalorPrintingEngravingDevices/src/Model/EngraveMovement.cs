namespace Ralsalor.Printing.EngravingDevices.Model
{
    /// <summary>
    /// Engrave movement.
    /// </summary>
    public class EngraveMovement : Movement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EngraveMovement"/> class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public EngraveMovement(decimal x, decimal y)
            : base(x, y)
        {
        }
    }
}
