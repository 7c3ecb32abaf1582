/*
 * Offers a single Bounce action that takes no arguments and returns nothing.
 */
namespace Ralsalor.Core.Services
{
    public interface IBouncer
    {
        void Bounce();
    }
}
