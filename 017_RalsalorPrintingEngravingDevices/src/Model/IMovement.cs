/*
 * A position with decimal X and Y coordinates and a Translate method taking decimal x and y.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    public interface IMovement
    {
        decimal X { get; }

        decimal Y { get; }

        void Translate(decimal x, decimal y);
    }
}
