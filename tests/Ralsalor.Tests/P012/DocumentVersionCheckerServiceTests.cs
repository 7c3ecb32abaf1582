using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Xunit;

namespace Ralsalor.Tests.P012
{
    public class DocumentVersionCheckerServiceTests
    {
        private class ProgramVersion : IRalsalorVersionService
        {
            public string Version => "4.5.0.0";
        }

        /// <summary>
        /// The tests set only MarkingDocumentVersionControl; every other member returns false or
        /// null.
        /// </summary>
        private class AppSettings : IApplicationSettingsWrapper
        {
            public bool MarkingDocumentVersionControl { get; set; }
            public bool AuthenticationSupported => false;
            public bool DeviceBackupSupported => false;
            public string BouncerServerUrl => null;
            public bool ReportErrors => false;
            public string ErrorServerUrl => null;
            public string PrinterServerUrl => null;
            public string RemoteServerAddress => null;
        }

        private static bool Check(bool versionControl, string documentVersion) =>
            new DocumentVersionCheckerService(new ProgramVersion(), new AppSettings { MarkingDocumentVersionControl = versionControl })
                .CheckVersionCompatibility(new MarkingDocument { Version = documentVersion });

        [Fact]
        public void WithVersionControl_ADocumentFromANewerProgramIsRefused()
        {
            Assert.True(Check(true, "4.5"));
            Assert.True(Check(true, "3.11.2"));
            Assert.False(Check(true, "4.6"));
        }

        [Fact]
        public void WithoutVersionControl_AnyReadableVersionOpens_ButAnUnreadableOneNever()
        {
            Assert.True(Check(false, "9.0"));
            // "draft" is not a readable version, so it fails even with version control off.
            Assert.False(Check(false, "draft"));
        }
    }
}
