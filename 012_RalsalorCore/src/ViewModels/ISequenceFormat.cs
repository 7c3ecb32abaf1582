/*
 * A named, ordered list of the sequence parts that make up one format.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.ViewModels
{
    public interface ISequenceFormat
    {
        string Name { get; set; }
        IList<ISequencePart> Format { get; }
    }
}
