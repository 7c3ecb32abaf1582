/*
 * Rebuilds rich text so the part after a chosen indicator occurrence comes first, keeping each
 * character's baseline alignment. Metadata ranges are expanded into one entry per character. The
 * entry list is then rotated around the indicator, the indicator is kept, moved or dropped
 * according to the option, and the entries are renumbered. Runs of equal non-normal alignment are
 * folded back into metadata for a new TextViewModel. Null or empty text, an empty indicator or a
 * missing occurrence returns the input unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.NavigatorPane.Command.Args;

namespace Ralsalor.NavigatorPane.Service
{
    public class TextViewModelInversionService : ITextViewModelInversionService
    {
        /// <summary>
        /// Inverse the viewModel. As every letter might be adorned, special metadata character shift is applied
        /// </summary>
        /// <param name="viewModel"><see cref="RichTextViewModel"/> that will be beinng inversed</param>
        /// <param name="indicator">Indicator provided by <see cref="InverseMarkerContentEventArgs"/></param>
        /// <param name="occurence">Occurence provided by <see cref="InverseMarkerContentEventArgs"/></param>
        /// <param name="options">Option provided by <see cref="InverseMarkerContentEventArgs"/></param>
        public ITextViewModel Inverse(ITextViewModel viewModel, string indicator, int occurence,
            InversionIndicatorOptions options)
        {
            if (viewModel == null || string.IsNullOrEmpty(viewModel.JoinedValue) || string.IsNullOrEmpty(indicator))
            {
                return viewModel;
            }


            int indicatorIndex = -1;
            // Each search starts one past the previous match start, so overlapping matches count:
            // "aaa" with "aa" finds 0 then 1. For "a|b|c", "|" and occurrence 2 the index ends at
            // 3. An occurrence of zero or less skips the loop and leaves -1.
            for (int i = 0; i < occurence; i++)
            {
                indicatorIndex = viewModel.JoinedValue.IndexOf(indicator, indicatorIndex + 1,
                    System.StringComparison.InvariantCulture);
                if (indicatorIndex < 0)
                {
                    break;
                }
            }

            if (indicatorIndex < 0)
            {
                return viewModel;
            }

            // Works on per-character entries so alignments travel with their characters through
            // the reordering.
            IList<MetadataAdornedText> adornedTexts = AdornTextCharacter(viewModel);
            InverseLists(adornedTexts, options, indicatorIndex, indicator.Length);

            var value = new string(adornedTexts.Select(e => e.Character).ToArray());
            var metadata = GetMetadataFromAdornedText(adornedTexts);

            return new TextViewModel(value, metadata);
        }

        private static IList<ITextMetadata> GetMetadataFromAdornedText(IList<MetadataAdornedText> adornedTexts)
        {
            var list = new List<ITextMetadata>();
            BaselineAlignment baselineAlignment = BaselineAlignment.Normal;
            TextMetadata tmpTextMetadata = null;

            // A run of one non-normal alignment becomes one metadata entry; a normal character or
            // a different alignment closes it. For alignments N S S N P the result is S at offset
            // 1 length 2 and P at offset 4 length 1.
            foreach (var adornedText in adornedTexts)
            {
                if (adornedText.Alignment == BaselineAlignment.Normal)
                {
                    if (baselineAlignment != BaselineAlignment.Normal)
                    {
                        list.Add(tmpTextMetadata);
                    }

                    baselineAlignment = BaselineAlignment.Normal;
                    continue;
                }

                if (baselineAlignment != adornedText.Alignment)
                {
                    if (baselineAlignment != BaselineAlignment.Normal)
                    {
                        list.Add(tmpTextMetadata);
                    }

                    baselineAlignment = adornedText.Alignment;
                    // Offset uses the renumbered Index, so it matches the position in the rebuilt
                    // string.
                    tmpTextMetadata = new TextMetadata
                    {
                        Alignment = baselineAlignment,
                        Offset = adornedText.Index,
                        Length = 1
                    };
                    continue;
                }

                if (tmpTextMetadata != null)
                {
                    tmpTextMetadata.Length += 1;
                }
            }

            // A run still open at the end is added here; the Contains check skips a run already
            // closed by a normal character, since tmpTextMetadata keeps pointing to it.
            if (tmpTextMetadata != null && !list.Contains(tmpTextMetadata))
            {
                list.Add(tmpTextMetadata);
            }

            return list;
        }

        private static string JoinText(InversionIndicatorOptions options, string startText, string indicatorValue, string endValue)
        {
            return options switch
            {
                InversionIndicatorOptions.Switch => startText + indicatorValue + endValue,
                InversionIndicatorOptions.Remove => indicatorValue + endValue,
                _ => indicatorValue + startText + endValue,
            };
        }


        /// <summary>
        /// Rotates the list in place. For "ab|cd" with "|" at 2 the order becomes "cd|ab", which None
        /// keeps; Remove gives "cdab" and Switch moves the separator to the front, "|cdab".
        /// </summary>
        private static void InverseLists(IList<MetadataAdornedText> adornedTexts, InversionIndicatorOptions options,
            int indicatorIndex, int indicatorLength)
        {
            int startCount = indicatorIndex;
            // For "ab|cd" with the indicator at 2 and length 1, startCount is 2 and endCount is 2.
            int endCount = adornedTexts.Count - indicatorIndex - indicatorLength;

            // Moving the last entry to the front endCount times brings the tail first: "ab|cd"
            // becomes "cdab|".
            for (int i = 0; i < endCount; i++)
            {
                var lastIndex = adornedTexts.Count - 1;
                var temp = adornedTexts[lastIndex];
                adornedTexts.RemoveAt(lastIndex); //Remove last
                adornedTexts.Insert(0, temp); //Add at first
            }

            // The head, now just behind the tail, is then moved to the end startCount times:
            // "cdab|" becomes "cd|ab". The loop variable only counts; the index used stays
            // endCount.
            for (int i = endCount; i < endCount + startCount; i++)
            {
                var temp = adornedTexts[endCount];
                adornedTexts.RemoveAt(endCount);
                adornedTexts.Add(temp);
            }

            if (options == InversionIndicatorOptions.Remove)
            {
                // The indicator now sits at endCount, so removing there indicatorLength times
                // drops it.
                for (int i = endCount; i < endCount + indicatorLength; i++)
                {
                    adornedTexts.RemoveAt(endCount);
                }
            }

            if (options == InversionIndicatorOptions.Switch)
            {
                // Each indicator character is moved to the front in turn, keeping its order:
                // "cd::ab" becomes ":cd:ab" and then "::cdab".
                for (int i = endCount; i < endCount + indicatorLength; i++)
                {
                    var temp = adornedTexts[i];
                    adornedTexts.RemoveAt(i);
                    adornedTexts.Insert(i - endCount, temp);
                }
            }

            // Renumbering makes Index the final position, which GetMetadataFromAdornedText uses as
            // Offset.
            for (int i = 0; i < adornedTexts.Count; i++)
            {
                adornedTexts[i].Index = i;
            }
        }

        private static IList<MetadataAdornedText> AdornTextCharacter(ITextViewModel e)
        {
            var result = new List<MetadataAdornedText>();
            var map = new Dictionary<int, BaselineAlignment>();
            foreach (var metadata in e.Metadata)
            {
                for (int i = metadata.Offset; i < metadata.Offset + metadata.Length; i++)
                {
                    // Dictionary.Add throws on a repeated key, so overlapping metadata ranges
                    // raise an ArgumentException; positions past the text end are never looked up.
                    map.Add(i, metadata.Alignment);
                }
            }

            for (int i = 0; i < e.JoinedValue.Length; i++)
            {
                // Characters outside every metadata range default to Normal.
                var adornTextCharacter = map.TryGetValue(i, out var alignment) ? alignment : BaselineAlignment.Normal;
                var adornedText = new MetadataAdornedText(i, e.JoinedValue[i], adornTextCharacter);
                result.Add(adornedText);
            }

            return result;
        }

    }
}
