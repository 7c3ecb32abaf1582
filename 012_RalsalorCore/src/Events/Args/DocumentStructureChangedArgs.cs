/*
 * Result record describing one document edit: the inline snapshots taken before it, the list of
 * text changes, and two caret positions.
 */
using System.Collections.Generic;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.Events.Args
{
    public class DocumentStructureChangedArgs
    {
        /// <summary>
        /// The parameterless form yields empty lists and carets of 0; ParagraphHelper returns this
        /// when it has nothing to report.
        /// </summary>
        public DocumentStructureChangedArgs() : this(new List<InlineDataModel>(), new List<TextChangeParams>())
        {
        }

        public DocumentStructureChangedArgs(IList<InlineDataModel> previousData, IList<TextChangeParams> changes)
        {
            PreviousData = previousData;
            Changes = changes;
            // Both carets start at 0 and stay there unless a receiver sets them.
            PreviousCaret = 0;
            CurrentCaret = 0;
        }

        public IList<TextChangeParams> Changes { get; }

        public IList<InlineDataModel> PreviousData { get; }

        public int PreviousCaret { get; set; }

        public int CurrentCaret { get; set; }
    }
}
