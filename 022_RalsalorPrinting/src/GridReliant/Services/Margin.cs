/*
 * Holds a top and left offset pair that is fixed at construction and exposed read-only.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    public class Margin
    {
        private readonly int _top;
        private readonly int _left;
        
        public Margin(int top, int left)
        {
            _top = top;
            _left = left;
        }

        public int Top => _top;
        public int Left => _left;
    }
}
