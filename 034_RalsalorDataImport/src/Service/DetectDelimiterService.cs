/*
 * Reads a file's first five lines, detecting encoding from any byte order mark, and passes them to
 * the injected parser to pick the delimiter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ralsalor.DataImport.Service
{
    public class DetectDelimiterService : IDetectDelimiterService
    {
        private readonly IParseDelimiterService parseDelimiterService;

        public DetectDelimiterService(IParseDelimiterService parseDelimiterService)
        {
            this.parseDelimiterService = parseDelimiterService;
        }

        public char DetectFor(string file)
        {
            var lines = new List<string>();

            using (var reader = new StreamReader(file, true))
            {
                for (var i = 0; i < 5; i++)
                {
                    // Past end of file ReadLine yields null, so short files add nulls, which
                    // ParseFor drops.
                    lines.Add(reader.ReadLine());
                }
            }

            return parseDelimiterService.ParseFor(lines.ToArray());
        }
    }
}
