/*
 * A Movement to x, y that adds no state; only its type sets it apart.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
	public class RapidMovement : Movement
	{
		public RapidMovement(decimal x, decimal y) : base(x, y)
		{
		}
	}
}
