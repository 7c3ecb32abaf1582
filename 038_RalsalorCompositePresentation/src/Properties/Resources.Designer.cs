namespace Ralsalor.CompositePresentation.Properties {
        /// <summary>
        ///   A strongly-typed resource class, for looking up localized strings, etc.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public class Resources {
            
            private static global::System.Resources.ResourceManager resourceMan;
            
            private static global::System.Globalization.CultureInfo resourceCulture;
            
            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Resource class")]
            internal Resources() {
            }
            
            /// <summary>
            ///   Returns the cached ResourceManager instance used by this class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(y.jt(21853), typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }
            
            /// <summary>
            ///   Overrides the current thread's CurrentUICulture property for all
            ///   resource lookups using this strongly typed resource class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public static global::System.Globalization.CultureInfo Culture {
                get {
                    return resourceCulture;
                }
                set {
                    resourceCulture = value;
                }
            }
            
            public static string AllRightsReservedLabel {
                get {
                    return ResourceManager.GetString(y.jt(21776), resourceCulture);
                }
            }
            
            public static string CriticalFailureContent {
                get {
                    return ResourceManager.GetString(y.jt(21771), resourceCulture);
                }
            }
            
            public static string CriticalFailureTitle {
                get {
                    return ResourceManager.GetString(y.jt(22242), resourceCulture);
                }
            }
            
            public static string InitializingModulesLabel {
                get {
                    return ResourceManager.GetString(y.jt(22231), resourceCulture);
                }
            }
            
            public static string MainWindowHelpContent {
                get {
                    return ResourceManager.GetString(y.jt(22220), resourceCulture);
                }
            }
            
            public static string MainWindowHelpHeader {
                get {
                    return ResourceManager.GetString(y.jt(22182), resourceCulture);
                }
            }
            
            public static string ReleaseNotesLabel {
                get {
                    return ResourceManager.GetString(y.jt(22171), resourceCulture);
                }
            }
            
            public static string UpdateDialogContent {
                get {
                    return ResourceManager.GetString(y.jt(22153), resourceCulture);
                }
            }
            
            public static string UpdateDialogManualContent {
                get {
                    return ResourceManager.GetString(y.jt(22141), resourceCulture);
                }
            }
            
            public static string UpdateDialogTitle {
                get {
                    return ResourceManager.GetString(y.jt(22107), resourceCulture);
                }
            }
        }
}
