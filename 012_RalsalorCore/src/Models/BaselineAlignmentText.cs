/*
 * Holds text as an ordered list of parts, each with a baseline alignment. JoinedText concatenates
 * the parts, and Metadata maps each part that is not on the baseline to its offset and length
 * inside that joined string.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Core.Models
{
    public class BaselineAlignmentText : IBaselineAlignmentText
    {
        public BaselineAlignmentText()
        {
            Parts = new List<BaselineAlignmentTextPart>();
        }

        public List<BaselineAlignmentTextPart> Parts { get; }

        public string JoinedText => Parts.Select(x => x.Text).JoinStrings(string.Empty);

        public IList<ITextMetadata> Metadata
        {
            get
            {
                // Offset grows for every part, including baseline parts that add no entry, so
                // offsets match positions in JoinedText. For example, parts "ab" (baseline) then
                // "c" (other) give one entry with Offset 2 and Length 1. A new list is built on
                // each get.
                var offset = 0;
                var metadata = new List<ITextMetadata>();
                foreach (var part in Parts)
                {
                    if (part.Alignment != BaselineAlignment.Baseline)
                    {
                        metadata.Add(new TextMetadata
                        {
                            Alignment = part.Alignment,
                            Length = part.Text.Length,
                            Offset = offset
                        });
                    }

                    offset += part.Text.Length;
                }

                return metadata;
            }
        }
    }
}
