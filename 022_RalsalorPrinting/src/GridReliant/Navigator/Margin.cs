/*
 * Holds an immutable pair of top and left margin values, set once through the constructor.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    class Margin
    {
        public Margin(decimal marginTop, decimal marginLeft)
        {
            MarginTop = marginTop;
            MarginLeft = marginLeft;
        }

        public decimal MarginTop { get; }
        public decimal MarginLeft { get;}
    }
}
