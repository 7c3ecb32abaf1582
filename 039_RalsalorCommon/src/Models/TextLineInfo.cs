/*
 * Collects the measured text pieces of one line and derives the line's height and width from their
 * areas, rounding each piece up to whole pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Common.Models
{
    public class TextLineInfo
    {
        public int MaximalHeight => TextInfos?.Max(x => (int) Math.Ceiling(x.FontArea.Height)) ?? 0;

        public List<TextInfo> TextInfos = new List<TextInfo>();

        public int TotalWidth()
        {
            return TextInfos?.Sum(x => (int) Math.Ceiling(x.FontArea.Width)) ?? 0;
        }

        public void Add(TextInfo textInfo)
        {
            TextInfos.Add(textInfo);
        }
    }
}
