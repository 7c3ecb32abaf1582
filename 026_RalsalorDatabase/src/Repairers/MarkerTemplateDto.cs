/*
 * Holds one MarkerTemplate row from raw SQL. The constructor casts index 0 to long and index 1 to
 * string.
 */
using System.Collections.Generic;

namespace Ralsalor.Database.Repairers
{
    public class MarkerTemplateDto
    {
        public long Id { get; set; }
        public string Content { get; set; }

        public MarkerTemplateDto(IReadOnlyList<object> array)
        {
            Id = (long)array[0];
            Content = (string)array[1];
        }
    }
}
