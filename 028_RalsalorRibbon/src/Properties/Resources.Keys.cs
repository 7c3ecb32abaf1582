/*
 * Adds static string properties to the partial Resources class, each looking up one key through
 * ResourceManager with resourceCulture. The lookup runs on every get, so a change of
 * resourceCulture shows in the next read. ResourceManager.GetString returns null for a key absent
 * from the resource set instead of throwing, so a missing text reaches callers as null.
 */
namespace Ralsalor.Ribbon.Properties {
    /// <summary>
    /// Resource texts the code reads that the generated Resources class lacks; they are read by
    /// their own names.
    /// </summary>
    public partial class Resources {
        /// <summary>
        /// The key string must be kept identical to the property name by hand. Renaming one without
        /// the other makes the getter return null.
        /// </summary>
        public static string ExportMediaMapFileFormatError {
            get {
                return ResourceManager.GetString("ExportMediaMapFileFormatError", resourceCulture);
            }
        }
        public static string ImportedMapFileNotValid {
            get {
                return ResourceManager.GetString("ImportedMapFileNotValid", resourceCulture);
            }
        }
        /// <summary>
        /// MB, KiloByte and Bytes are read as separate texts, so each culture can supply its own
        /// unit wording.
        /// </summary>
        public static string MB {
            get {
                return ResourceManager.GetString("MB", resourceCulture);
            }
        }
        public static string KiloByte {
            get {
                return ResourceManager.GetString("KiloByte", resourceCulture);
            }
        }
        public static string Bytes {
            get {
                return ResourceManager.GetString("Bytes", resourceCulture);
            }
        }
        public static string FileBrowserCloudFile {
            get {
                return ResourceManager.GetString("FileBrowserCloudFile", resourceCulture);
            }
        }
        public static string FileBrowserOpenFile {
            get {
                return ResourceManager.GetString("FileBrowserOpenFile", resourceCulture);
            }
        }
        public static string DocumentNameEmptyErrorMessage {
            get {
                return ResourceManager.GetString("DocumentNameEmptyErrorMessage", resourceCulture);
            }
        }
        public static string NotSelectedPrintingDevice {
            get {
                return ResourceManager.GetString("NotSelectedPrintingDevice", resourceCulture);
            }
        }
        public static string KeyPartsStringFormatter {
            get {
                return ResourceManager.GetString("KeyPartsStringFormatter", resourceCulture);
            }
        }
        public static string ValidationCountry {
            get {
                return ResourceManager.GetString("ValidationCountry", resourceCulture);
            }
        }
        public static string OpenTrialRegistrationPageUrlFormatter {
            get {
                return ResourceManager.GetString("OpenTrialRegistrationPageUrlFormatter", resourceCulture);
            }
        }
    }
}
