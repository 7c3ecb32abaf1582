/*
 * Collects the measured text pieces of one line and reports the tallest piece and the line width,
 * rounding sizes up and adding offsets to the width.
 */
using Ralsalor.Core.MarkerComponents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class TextLineInfo
    {
        public List<TextInfo> TextInfos = new List<TextInfo>();

        /// <summary>
        /// On an empty list Max throws InvalidOperationException, because `?? 0` covers only a null
        /// list.
        /// </summary>
        public int MaximalHeight => TextInfos?.Max(e => (int)Math.Ceiling((double)e.FontArea.Height)) ?? 0;

        public int TotalWidth()
        {
            return (TextInfos?.Sum(e => (int)Math.Ceiling((double)e.FontArea.Width)) ?? 0) + (TextInfos?.Sum(e => e.Offset) ?? 0);
        }

        public void Add(TextInfo textInfo)
        {
            TextInfos.Add(textInfo);
        }
    }
}
