/*
 * Keeps a start index and a length in read-only fields set once by the constructor.
 */
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Length markers from the zero-based StartIndex.
    /// </summary>
    public class PrintRange : IPrintRange
    {
        private readonly int _startIndex;
        private readonly int _length;

        /// <summary>
        /// Neither value is checked, so a negative start or length is kept as given.
        /// </summary>
        public PrintRange(int startIndex, int length)
        {
            _startIndex = startIndex;
            _length = length;
        }

        public int StartIndex => _startIndex;

        public int Length => _length;
    }
}
