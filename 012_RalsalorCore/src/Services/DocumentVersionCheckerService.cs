/*
 * Decides whether a marking document may be opened by comparing the document's version string with
 * the running application's version, subject to the version-control application setting.
 */
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using System;

namespace Ralsalor.Core.Services
{
    public class DocumentVersionCheckerService : IDocumentVersionCheckerService
    {
        #region Private Members

        private readonly IRalsalorVersionService _ralsalorVersionService;
        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;

        #endregion

        #region Constructors

        public DocumentVersionCheckerService(IRalsalorVersionService ralsalorVersionService,
            IApplicationSettingsWrapper applicationSettingsWrapper)
        {
            _ralsalorVersionService = ralsalorVersionService;
            _applicationSettingsWrapper = applicationSettingsWrapper;
        }

        #endregion

        #region Public Methods

        public bool CheckVersionCompatibility(IMarkingDocument document)
        {
            if (!Version.TryParse(document.Version, out var documentVersion) ||
                !Version.TryParse(_ralsalorVersionService.Version, out var markerVersion))
            {
                // Either version failing to parse rejects the document, even when version control
                // is switched off in the settings.
                return false;
            }


            if (!_applicationSettingsWrapper.MarkingDocumentVersionControl)
            {
                // With version control disabled, any parseable document version is accepted,
                // whether newer or older.
                return true;
            }

            // Documents from the same or an older version pass; for example 2.1.0 against a
            // running 2.0.5 compares as greater and is rejected.
            return documentVersion.CompareTo(markerVersion) <= 0;
        }
        #endregion
    }
}
