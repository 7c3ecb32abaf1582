using System;

namespace Ralsalor.Core.Resources
{
    /// <summary>
    /// Messages built from several values. Kept in this part: a Ralsalor.Core.Resources namespace
    /// inside Ralsalor.Core would hide that part's own Resources class.
    /// </summary>
    public static class StringResource
    {
        /// <summary>
        /// The restored printer's file versions, one labelled line each.
        /// </summary>
        public static string DeviceBackup_RestoreSuccessfullMessage(string superSerialNumber, string cloudSerialNumber,
            string licenseSerialNumber, string raisePrice)
        {
            return string.Join(Environment.NewLine, superSerialNumber, cloudSerialNumber, licenseSerialNumber, raisePrice);
        }
    }
}
