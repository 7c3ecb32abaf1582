/*
 * Adds the resource dictionary found at a pack URI to the merged dictionaries.
 */
using System;

namespace Ralsalor.Core.Registry
{
    public interface IMergeDictionaryRegistry
    {
        void AddDictionaryResource(Uri packUri);
    }
}
