namespace Ralsalor.Printing.ZebraSeriesDevices.Properties {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ralsalor.Printing.ZebraSeriesDevices.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Zebra.
        /// </summary>
        public static string EditorRibbonTab {
            get {
                return ResourceManager.GetString("EditorRibbonTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer's receive buffer is full..
        /// </summary>
        public static string ErrorBufferFull {
            get {
                return ResourceManager.GetString("ErrorBufferFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The print head is open..
        /// </summary>
        public static string ErrorHeadOpen {
            get {
                return ResourceManager.GetString("ErrorHeadOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer is out of media..
        /// </summary>
        public static string ErrorMediaOut {
            get {
                return ResourceManager.GetString("ErrorMediaOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer is paused..
        /// </summary>
        public static string ErrorPaused {
            get {
                return ResourceManager.GetString("ErrorPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer is out of ribbon..
        /// </summary>
        public static string ErrorRibbonOut {
            get {
                return ResourceManager.GetString("ErrorRibbonOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer communication failed: {0} {1}.
        /// </summary>
        public static string FormatException {
            get {
                return ResourceManager.GetString("FormatException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No media command service supports media dimension {0}..
        /// </summary>
        public static string FormatMediaCommandSupportFormat {
            get {
                return ResourceManager.GetString("FormatMediaCommandSupportFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No content image service supports media dimension {0}..
        /// </summary>
        public static string NoImageCommandSupportFormat {
            get {
                return ResourceManager.GetString("NoImageCommandSupportFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After printing.
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedA {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 100 percent back feed after printing and cutting..
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedAComment {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedAComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before printing.
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedB {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 100 percent back feed before printing the next label..
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedBComment {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedBComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back feed.
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedN {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer's default back feed sequence..
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedNComment {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedNComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedO {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No back feed..
        /// </summary>
        public static string PrintDialogPrinterSettingsBackFeedOComment {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsBackFeedOComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darkness (0 to 30).
        /// </summary>
        public static string PrintDialogPrinterSettingsDarknessLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsDarknessLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label home X (mm).
        /// </summary>
        public static string PrintDialogPrinterSettingsLabelHomeXLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsLabelHomeXLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label shift Y (mm).
        /// </summary>
        public static string PrintDialogPrinterSettingsLabelHomeYLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsLabelHomeYLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mirror image.
        /// </summary>
        public static string PrintDialogPrinterSettingsMirrorLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsMirrorLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applicator.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeA {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cutter.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeC {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delayed cut.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeD {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RFID.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeF {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print mode.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The print mode set on the printer is kept..
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeNoneComment {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeNoneComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peel-off.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeP {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rewind.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeR {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tear-off.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintModeT {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintModeT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print speed.
        /// </summary>
        public static string PrintDialogPrinterSettingsPrintSpeedLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsPrintSpeedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset to default.
        /// </summary>
        public static string PrintDialogPrinterSettingsResetToDefaultLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsResetToDefaultLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tear-off position (mm).
        /// </summary>
        public static string PrintDialogPrinterSettingsTearOffPositionLabel {
            get {
                return ResourceManager.GetString("PrintDialogPrinterSettingsTearOffPositionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ZebraDeviceListView.
        /// </summary>
        public static string TemplateNameDeviceListView {
            get {
                return ResourceManager.GetString("TemplateNameDeviceListView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media type {0} is not supported by the Zebra printer..
        /// </summary>
        public static string UnsupportedTemplateMediaTypeNotSupported {
            get {
                return ResourceManager.GetString("UnsupportedTemplateMediaTypeNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media type {0} is not supported..
        /// </summary>
        public static string ZebraPrintingTemplateService_CreateTemplateCommandsSet_MediaType__0__not_supported {
            get {
                return ResourceManager.GetString("ZebraPrintingTemplateService_CreateTemplateCommandsSet_MediaType__0__not_supported", resourceCulture);
            }
        }
    }
}
