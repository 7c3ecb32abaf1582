/*
 * Keeps an ordered list of spans. ReverseSpans flips the list order, swaps each span's ends and
 * toggles IsReversed.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    using System.Collections.Generic;

    public sealed class BlackPixelSpanList : List<BlackPixelSpan>, IBlackPixelSpanList
    {
        public bool IsReversed { get; private set; }

        public void ReverseSpans()
        {
            this.Reverse();
            this.ForEach(x => x.Reverse());
            this.IsReversed = !this.IsReversed;
        }
    }
}
