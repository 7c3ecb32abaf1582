/*
 * An immutable start-and-length pair for a text range. Values are stored as given, without checks.
 */
namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public class Selection
    {
        public Selection(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; }
        public int Length { get; }
    }
}
