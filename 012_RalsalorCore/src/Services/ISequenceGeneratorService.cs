/*
 * Builds preview texts with baseline alignment for a list of sequence parts, given a minimum
 * length.
 */
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface ISequenceGeneratorService
    {
        IEnumerable<IBaselineAlignmentText> GeneratePreviewFor(IList<ISequencePart> newSequenceParts, int minLength);
    }
}
