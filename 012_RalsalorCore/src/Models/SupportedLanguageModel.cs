/*
 * Parses a pipe-separated line such as "de|Deutsch" into a language code and a display name. With
 * no pipe, the code doubles as the name, and any text after a second pipe is ignored.
 */
using System;

namespace Ralsalor.Core.Models
{
    public class SupportedLanguageModel
    {
        public string LocalizedName { get; set; }
        public string TwoLetterCode { get; set; }

        public SupportedLanguageModel(string dataLine)
        {
            var splitData = dataLine.Split('|');
            TwoLetterCode = splitData[0];

            if (splitData.Length < 2) 
                LocalizedName = TwoLetterCode;
            else 
                LocalizedName = splitData[1];
        }
    }
}
