/*
 * Reads up to the first five lines of the text and asks the injected parser to choose the
 * delimiter from them.
 */
using System.IO;

namespace Norbeza.Infrastructure.DataImport.Services
{
    public class DetectDelimiterService : IDetectDelimiterService
    {
        private readonly IParseDelimiterService _parseDelimiterService;

        public DetectDelimiterService(
            IParseDelimiterService parseDelimiterService)
        {
            _parseDelimiterService = parseDelimiterService;
        }

        public char DetectFor(string content)
        {
            const int maxLines = 5;
            var lines = new string[maxLines];
            using (var reader = new StringReader(content))
            {
                for(int i=0; i<maxLines; i++)
                {
                    // ReadLine returns null once the text runs out, so shorter input leaves null
                    // entries in the array, which ParseFor skips.
                    lines[i] = reader.ReadLine();
                }
            }

            return _parseDelimiterService.ParseFor(lines);
        }
    }
}
