using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.Models
{
    public class MergedRunData
    {
        public (int Start, int End) Source { get; }
        public (int Start, int End) Target { get; }
        
        public MergeDirections Direction { get; }

        public int SourceLength { get; }
        public int TargetLength { get; }

        /// <summary>
        /// Lengths subtract 2 for the marker slots at each end, e.g. start 3, end 9 gives 4.
        /// </summary>
        public MergedRunData(int sourceStart, int sourceEnd, int targetStart, int targetEnd)
        {
            Source = (sourceStart, sourceEnd);
            Target = (targetStart, targetEnd);

            SourceLength = sourceEnd - sourceStart - 2;
            TargetLength = targetEnd - targetStart - 2;
            
            // Into the inline on the right only when the source ends exactly where the target
            // starts; any other layout merges into the inline on the left.
            Direction = Source.End == Target.Start ? MergeDirections.ToRightInline : MergeDirections.ToLeftInline;
        }
    }
}
