/*
 * Exposes the integer values 0 and 1 under the names Front and Back.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public static class MarkerArea
    {
        public static int Front { get; } = 0;
        public static int Back { get; } = 1;
    }
}
