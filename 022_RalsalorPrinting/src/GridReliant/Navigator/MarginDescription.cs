/*
 * Holds a top and a left margin as decimals, both fixed by the constructor and exposed read-only.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
	public class MarginDescription
	{
		private readonly decimal marginTop;
		private readonly decimal marginLeft;

		public MarginDescription(decimal marginTop, decimal marginLeft)
		{
			this.marginTop = marginTop;
			this.marginLeft = marginLeft;
		}

		public decimal MarginTop => marginTop;

		public decimal MarginLeft => marginLeft;
	}
}
