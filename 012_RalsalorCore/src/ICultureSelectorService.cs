/*
 * Exposes the culture the program runs under, as a CultureInfo.
 */
namespace Ralsalor.Core
{
    using System.Globalization;

    public interface ICultureSelectorService
    {
        CultureInfo ProgramCulture { get; }
    }
}
