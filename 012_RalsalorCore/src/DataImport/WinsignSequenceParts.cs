/*
 * Splits a list of text lines into front and back lines at the first line that contains the §
 * token. That line is split in two, and the lines on each side are counted.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Core.DataImport
{
    public class WinsignSequenceParts
    {
        private const char BackSideToken = '§';

        public WinsignSequenceParts(IList<string> parts)
        {
            Parts = parts;
            // Only the first line containing the token is split; a § in a later line stays as part
            // of its text.
            string backSideDelimiter = Parts.FirstOrDefault(x => x.Contains(BackSideToken));

            if (backSideDelimiter == null)
            {
                FrontLinesCount = Parts.Count;
                BackLinesCount = 0;
                return;
            }

            int delimiterIndex = Parts.IndexOf(backSideDelimiter);
            // Only the first two pieces are kept, so text after a second § in the same line is
            // dropped.
            string[] separatorParts = backSideDelimiter.Split(BackSideToken);
            // Insert changes the list that was passed in. For ["a", "b§c", "d"], "b" is inserted
            // at index 1 and the old line, now at index 2, becomes "c". The result is ["a", "b",
            // "c", "d"] with front 2 and back 2.
            Parts.Insert(delimiterIndex, separatorParts[0]);

            Parts[delimiterIndex + 1] = separatorParts[1];
            FrontLinesCount = delimiterIndex + 1;
            BackLinesCount = Parts.Count - FrontLinesCount;
        }

        public IList<string> Parts { get; }

        public int FrontLinesCount { get; }

        public int BackLinesCount { get; }
    }
}
