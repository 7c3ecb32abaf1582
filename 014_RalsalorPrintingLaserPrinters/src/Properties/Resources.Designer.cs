namespace Ralsalor.Printing.LaserPrinters.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ralsalor.Printing.LaserPrinters.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string EditorRibbonTab {
            get {
                return ResourceManager.GetString("EditorRibbonTab", resourceCulture);
            }
        }
        
        public static string ErrorTooHighHeaderContent {
            get {
                return ResourceManager.GetString("ErrorTooHighHeaderContent", resourceCulture);
            }
        }
        
        public static string ErrorTooLongHeaderContent {
            get {
                return ResourceManager.GetString("ErrorTooLongHeaderContent", resourceCulture);
            }
        }
        
        public static string HeaderContentLabelName {
            get {
                return ResourceManager.GetString("HeaderContentLabelName", resourceCulture);
            }
        }
        
        public static string PagesCountLabel {
            get {
                return ResourceManager.GetString("PagesCountLabel", resourceCulture);
            }
        }
        
        public static string PrintDialogPrinterSettingsLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsLabel", resourceCulture);
            }
        }
        
        public static string PrintDialogSummary {
            get {
                return ResourceManager.GetString("PrintDialogSummary", resourceCulture);
            }
        }
        
        public static string PrintDialogSummaryMarkersCount {
            get {
                return ResourceManager.GetString("PrintDialogSummaryMarkersCount", resourceCulture);
            }
        }

        public static string PrintStartColumnLabel {
            get {
                return ResourceManager.GetString("PrintStartColumnLabel", resourceCulture);
            }
        }
        
        public static string PrintStartRowLabel {
            get {
                return ResourceManager.GetString("PrintStartRowLabel", resourceCulture);
            }
        }
        
        public static string ResetToDefaultButtonLabel {
            get {
                return ResourceManager.GetString("ResetToDefaultButtonLabel", resourceCulture);
            }
        }
        
        public static string SearchingPrintersBusyContent {
            get {
                return ResourceManager.GetString("SearchingPrintersBusyContent", resourceCulture);
            }
        }
        
        public static string SheetLeftOffsetLabel {
            get {
                return ResourceManager.GetString("SheetLeftOffsetLabel", resourceCulture);
            }
        }
        
        public static string SheetTopOffsetLabel {
            get {
                return ResourceManager.GetString("SheetTopOffsetLabel", resourceCulture);
            }
        }
        
        public static string StartPrintingFromLabel {
            get {
                return ResourceManager.GetString("StartPrintingFromLabel", resourceCulture);
            }
        }
    }
}
