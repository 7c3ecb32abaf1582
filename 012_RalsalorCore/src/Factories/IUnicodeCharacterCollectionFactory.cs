/*
 * Reports whether a printer id is supported and builds named groups of characters, keyed by
 * string.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Factories
{
    public interface IUnicodeCharacterCollectionFactory
    {
        bool IsSupported(int printerId);
        IDictionary<string, List<char>> CreateUnicodeCharacterCollection();
    }
}
