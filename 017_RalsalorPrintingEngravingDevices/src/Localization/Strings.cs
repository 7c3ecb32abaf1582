namespace Ralsalor.Printing.EngravingDevices.Localization {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ralsalor.Printing.EngravingDevices.Localization.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material length: {0} cm.
        /// </summary>
        public static string PrintPreviewMaterialLength {
            get {
                return ResourceManager.GetString("PrintPreviewMaterialLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material length: {0:N1} m.
        /// </summary>
        public static string PrintPreviewMaterialLengthMeters {
            get {
                return ResourceManager.GetString("PrintPreviewMaterialLengthMeters", resourceCulture);
            }
        }
    }
}
