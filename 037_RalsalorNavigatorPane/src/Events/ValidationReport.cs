/*
 * Immutable record of a validation result: counts of broken markers, errors and warnings plus the
 * marking document id, set once through the constructor and exposed read-only through
 * IValidationReport.
 */
using System.Security.Permissions;
using Ralsalor.Core.Events;

namespace Ralsalor.NavigatorPane.Events
{
    public class ValidationReport : IValidationReport
    {
        private readonly int _brokenMarkers;
        private readonly int _errorsCount;
        private readonly int _warningsCount;
        private readonly int _markingDocumentId;


        /// <summary>
        /// No range checks are made, so any int, including a negative one, is kept as passed.
        /// </summary>
        public ValidationReport(int brokenMarkers, int errorsCount, int warningsCount, int markingDocumentId)
        {
            _brokenMarkers = brokenMarkers;
            _errorsCount = errorsCount;
            _warningsCount = warningsCount;
            _markingDocumentId = markingDocumentId;
        }

        public int BrokenMarkers
        {
            get { return _brokenMarkers; }
        }

        public int ErrorsCount
        {
            get { return _errorsCount; }
        }

        public int WarningsCount
        {
            get { return _warningsCount; }
        }

        public int MarkingDocumentId
        {
            get { return _markingDocumentId; }
        }

    }

}
