/*
 * Mutable holder for a Falcon device's identity strings: id, version, options and software
 * version. Each field starts as an empty string, so reads made before any assignment return empty
 * text, though the setters accept null.
 */
using System;

namespace Ralsalor.Printing.EngravingDevices.Model
{
    public class FalconDeviceInformation
    {
        private string m_Id = string.Empty;
        private string m_Version = string.Empty;
        private string m_Options = string.Empty;
        private string m_SoftwareVersion = string.Empty;

        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }
        
        public string Options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        public string SoftwareVersion
        {
            get { return m_SoftwareVersion; }
            set { m_SoftwareVersion = value; }
        }
    }
}
