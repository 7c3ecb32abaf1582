/*
 * Fills two character sets in the constructor by converting fixed, inclusive ranges of printer
 * symbol indices to Unicode with IUnicodeSymbolConverter. It then offers a check that adds
 * TooSmallSymbol for matching characters in a text box. EuropeanChars takes indices 544–552,
 * 560–568, 768–798 and 128–172; RussianChars takes 288–320 and 336–368. Derived classes call
 * Validate1Point3MillimeterFontInternal with their own result list and may override it.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printers.TSeries.Services;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public abstract class SymbolSizeValidatorBase
    {
        protected readonly HashSet<char> EuropeanChars = new HashSet<char>();

        protected readonly HashSet<char> RussianChars = new HashSet<char>();

        protected SymbolSizeValidatorBase(IUnicodeSymbolConverter unicodeSymbolConverter)
        {
            // Bounds are inclusive, so this loop converts nine indices, 544 through 552.
            for (short i = 544; i <= 552; i++)
            {
                EuropeanChars.Add(unicodeSymbolConverter.ConvertToUnicode(i));
            }

            for (short i = 560; i <= 568; i++)
            {
                EuropeanChars.Add(unicodeSymbolConverter.ConvertToUnicode(i));
            }

            for (short i = 768; i <= 798; i++)
            {
                EuropeanChars.Add(unicodeSymbolConverter.ConvertToUnicode(i));
            }

            for (short i = 128; i <= 172; i++)
            {
                var specialCharacters = unicodeSymbolConverter.ConvertToUnicode(i);

                if (!EuropeanChars.Contains(specialCharacters))
                {
                    EuropeanChars.Add(specialCharacters);
                }
            }

            for (short i = 288; i <= 320; i++)
            {
                RussianChars.Add(unicodeSymbolConverter.ConvertToUnicode(i));
            }

            for (short i = 336; i <= 368; i++)
            {
                RussianChars.Add(unicodeSymbolConverter.ConvertToUnicode(i));
            }
        }

        protected virtual void Validate1Point3MillimeterFontInternal(List<IValidationInfo> result, int printerId, ITextBoxComponentViewModel textBoxComponentViewModel)
        {
            // 57344 to 63743 is U+E000 to U+F8FF, the Unicode Private Use Area; 178 is checked on
            // its own.
            if (textBoxComponentViewModel.Chars.Any(x => x.Character >= 57344 && x.Character <= 63743 || x.Character == 178))
            {
                result.Add(RalsalorValidationInfo.TooSmallSymbol);
            }

            // Each test adds its own entry, so a text box that matches both tests gets
            // TooSmallSymbol twice.
            if (textBoxComponentViewModel.Chars.Any(x => EuropeanChars.Contains(x.Character)))
            {
                result.Add(RalsalorValidationInfo.TooSmallSymbol);
            }
        }
    }
}
