/*
 * Row of front and back text lines exposed as live lists. RemoveEmptyLines drops null or empty
 * entries, and FixRow makes sure each side has at least one line.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Models
{
    public class ClipboardExcelRow : IClipboardExcelRow
    {
        private readonly List<string> _frontLines = new List<string>();
        private readonly List<string> _backLines = new List<string>();


        public IList<string> FrontLines => _frontLines;

        public IList<string> BackLines => _backLines;

        public void RemoveEmptyLines()
        {
            _frontLines.RemoveAll(string.IsNullOrEmpty);
            _backLines.RemoveAll(string.IsNullOrEmpty);
        }

        public void FixRow()
        {
            // After RemoveEmptyLines, a side that lost all its lines gets one empty string here,
            // so neither list is left empty.
            if (_backLines.Count == 0)
            {
                _backLines.Add(string.Empty);
            }

            if (_frontLines.Count == 0)
            {
                _frontLines.Add(string.Empty);
            }
        }
    }
}
