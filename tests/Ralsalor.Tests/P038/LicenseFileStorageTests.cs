/*
 * Checks that LicenseFileStorage.Load falls back to the previous save when the license file no
 * longer parses: two saves with different attributes, then the file is overwritten with truncated
 * XML.
 */
using System.IO;
using System.Xml.Linq;
using Ralsalor.CompositePresentation.Services;
using Xunit;

namespace Ralsalor.Tests.P038
{
    public class LicenseFileStorageTests
    {
        [Fact]
        public void ADamagedLicenseFileIsReadFromTheBackupOfTheLastSave()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var licenseFile = Path.Combine(folder, "license.xml");
            try
            {
                LicenseFileStorage.SaveAtomically(new XDocument(new XElement("RootElement", new XAttribute("time", "first"))), licenseFile);
                LicenseFileStorage.SaveAtomically(new XDocument(new XElement("RootElement", new XAttribute("time", "second"))), licenseFile);
                Assert.Equal("second", LicenseFileStorage.Load(licenseFile).Root?.Attribute("time")?.Value);

                // Cut off inside an attribute, so the text is not well-formed XML.
                File.WriteAllText(licenseFile, "<RootElement time=");

                Assert.Equal("first", LicenseFileStorage.Load(licenseFile).Root?.Attribute("time")?.Value);
            }
            finally
            {
                // Removes the random temp folder together with everything the saves wrote into it.
                Directory.Delete(folder, true);
            }
        }
    }
}
