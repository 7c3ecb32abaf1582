/*
 * Text split into parts for baseline alignment, together with the parts joined into one string and
 * their metadata list.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;

namespace Ralsalor.Core.Models
{
    public interface IBaselineAlignmentText
    {
        List<BaselineAlignmentTextPart> Parts { get; }

        string JoinedText { get; }

        IList<ITextMetadata> Metadata { get; }
    }
}
