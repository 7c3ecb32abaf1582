using System;
using System.IO;
using System.Xml.Linq;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Business.Service
{
    /// <summary>
    /// Writes the activation code into the licence file in the common application data folder, as
    /// the attribute the program start reads back, next to the values the start keeps there.
    /// </summary>
    public class LicenseFileWriter : ILicenseFileWriter
    {
        private const string RootElementName = "RootElement";
        private const string ActivationCodeAttributeName = "salt";

        private readonly IDefaultSettingsWrapper _defaultSettingsWrapper;

        public LicenseFileWriter(IDefaultSettingsWrapper defaultSettingsWrapper)
        {
            _defaultSettingsWrapper = defaultSettingsWrapper;
        }

        public void UpdateActivationCode(string actCodeToSend)
        {
            var commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + _defaultSettingsWrapper.CommonFolder;
            var licenseFile = commonFolder + _defaultSettingsWrapper.LicenseFile;

            // The other attributes of an existing file are kept; a missing file is started anew.
            var document = File.Exists(licenseFile) ? XDocument.Load(licenseFile) : new XDocument(new XElement(RootElementName));
            document.Root.SetAttributeValue(ActivationCodeAttributeName, actCodeToSend);

            Directory.CreateDirectory(commonFolder);
            document.Save(licenseFile);
        }
    }
}
