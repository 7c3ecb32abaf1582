namespace Ralsalor.Ribbon.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager(ResourceStrings.Get(25748), typeof(Resources).Assembly);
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
        public static string AcquireHolderFailedLicenseBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25840), resourceCulture);
            }
        }
        public static string AcquireHolderLicenseBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25820), resourceCulture);
            }
        }
        public static string ActivateRalsalorButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26418), resourceCulture);
            }
        }
        public static string ActivationAccountButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26376), resourceCulture);
            }
        }
        public static string ActivationAddress {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26464), resourceCulture);
            }
        }
        public static string ActivationCity {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26482), resourceCulture);
            }
        }
        public static string ActivationCodeBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26433), resourceCulture);
            }
        }
        public static string ActivationCodeHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26457), resourceCulture);
            }
        }
        public static string ActivationCompanyName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26550), resourceCulture);
            }
        }
        public static string ActivationCountry {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26508), resourceCulture);
            }
        }
        public static string ActivationEmail {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26526), resourceCulture);
            }
        }
        public static string ActivationFirstName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26606), resourceCulture);
            }
        }
        public static string ActivationLastName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26618), resourceCulture);
            }
        }
        public static string ActivationLicenseHolder {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26581), resourceCulture);
            }
        }
        public static string ActivationMethodSelection {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26157), resourceCulture);
            }
        }
        public static string ActivationNewsletter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26119), resourceCulture);
            }
        }
        public static string ActivationOfflineAddress {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26140), resourceCulture);
            }
        }
        public static string ActivationOfflineButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26229), resourceCulture);
            }
        }
        public static string ActivationOfflineText {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26189), resourceCulture);
            }
        }
        public static string ActivationOnlineButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26203), resourceCulture);
            }
        }
        public static string ActivationOnlineDisabledReason {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26290), resourceCulture);
            }
        }
        public static string ActivationNorbezaAccountAdvantage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26257), resourceCulture);
            }
        }
        public static string ActivationPersonalInfo {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26354), resourceCulture);
            }
        }
        public static string ActivationPhone {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26313), resourceCulture);
            }
        }
        public static string ActivationPopupTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26329), resourceCulture);
            }
        }
        public static string ActivationPostalCode {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24886), resourceCulture);
            }
        }
        public static string ActivationRalsalorId {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24835), resourceCulture);
            }
        }
        public static string ActivationRequiredField {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24863), resourceCulture);
            }
        }
        public static string ActivationSerialNumber {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24951), resourceCulture);
            }
        }
        public static string AdvancedBackstageDisabledPrinter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24910), resourceCulture);
            }
        }
        public static string AdvancedBackstageEnableDisableHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25007), resourceCulture);
            }
        }
        public static string AdvancedBackstageEnableDisableRefreshButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24980), resourceCulture);
            }
        }
        public static string AdvancedBackstageEnableDisableSaveButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25080), resourceCulture);
            }
        }
        public static string AdvancedBackstageEnabledPrinter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24609), resourceCulture);
            }
        }
        public static string AdvancedBackstageHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24577), resourceCulture);
            }
        }
        public static string ApplyButtonLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24601), resourceCulture);
            }
        }
        public static string AttachToCurrentProjectRadio {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24682), resourceCulture);
            }
        }
        public static string AvailabilityGroupFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24654), resourceCulture);
            }
        }
        public static string Close {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24742), resourceCulture);
            }
        }
        public static string CloudFileDeleteDialogContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24748), resourceCulture);
            }
        }
        public static string CloudFileDeleteDialogTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24705), resourceCulture);
            }
        }
        public static string CloudFileSharedByLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24804), resourceCulture);
            }
        }
        public static string CloudNorbezaConnectionErrorLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(24826), resourceCulture);
            }
        }
        public static string CloudNorbezaUserForbiddenLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25377), resourceCulture);
            }
        }
        public static string ColorHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25358), resourceCulture);
            }
        }
        public static string CreateMarkerSetButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25362), resourceCulture);
            }
        }
        public static string CreateNewProjectRadio {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25448), resourceCulture);
            }
        }
        public static string DataPolicyClause {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25414), resourceCulture);
            }
        }
        public static string DaysToExpireBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25431), resourceCulture);
            }
        }
        public static string DecimalSpanErrorMessageFormat {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25517), resourceCulture);
            }
        }
        public static string DescriptionColumnHeaderContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25475), resourceCulture);
            }
        }
        public static string DeviceColumnHeaderContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25570), resourceCulture);
            }
        }
        public static string DimensionColumnHeaderContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25540), resourceCulture);
            }
        }
        public static string DocumentDescriptorLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25561), resourceCulture);
            }
        }
        public static string DoubleHeadedSingleSidePrintingMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25144), resourceCulture);
            }
        }
        public static string EndValueRequiredErrorMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25190), resourceCulture);
            }
        }
        public static string Error {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25211), resourceCulture);
            }
        }
        public static string ErrorCannotStartBrowser {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25153), resourceCulture);
            }
        }
        public static string ExcelBasedProjectCreateBusyMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25177), resourceCulture);
            }
        }
        public static string ExcelImporterOptionButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25220), resourceCulture);
            }
        }
        public static string ExpiredLicensePopupContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25317), resourceCulture);
            }
        }
        public static string ExpiredLicensePopupTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25336), resourceCulture);
            }
        }
        public static string ExportMediaMapButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(25297), resourceCulture);
            }
        }
        public static string ExtendLicenseBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27957), resourceCulture);
            }
        }
        public static string FavoriteProfileTooltip {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27916), resourceCulture);
            }
        }
        public static string FileBrowserFileCrawler {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27931), resourceCulture);
            }
        }
        public static string FileBrowserFileDialog {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28018), resourceCulture);
            }
        }
        public static string FileBrowserRecentFiles {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27976), resourceCulture);
            }
        }
        public static string FileBrowserSharedCloudFiles {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28071), resourceCulture);
            }
        }
        public static string FileEnumerationError {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28091), resourceCulture);
            }
        }
        public static string FileLoadStepDescription {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28048), resourceCulture);
            }
        }
        public static string FileLoadStepTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28136), resourceCulture);
            }
        }
        public static string FileModificationDateLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28154), resourceCulture);
            }
        }
        public static string FileNameLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28124), resourceCulture);
            }
        }
        public static string FullLicenseButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27682), resourceCulture);
            }
        }
        public static string GetTrialKeyButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27708), resourceCulture);
            }
        }
        public static string GetTrialKeyText {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27662), resourceCulture);
            }
        }
        public static string GroupMarkingsStepDescription {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27678), resourceCulture);
            }
        }
        public static string GroupMarkingsStepTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27763), resourceCulture);
            }
        }
        public static string HalogenHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27722), resourceCulture);
            }
        }
        public static string HalogenTooltip {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27736), resourceCulture);
            }
        }
        public static string HexadecimalSpanErrorMessageFormat {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27823), resourceCulture);
            }
        }
        public static string HomeFolder {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27785), resourceCulture);
            }
        }
        public static string HttpRequestError {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27804), resourceCulture);
            }
        }
        public static string ImportMediaMapButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27885), resourceCulture);
            }
        }
        public static string InvalidValueErrorMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27841), resourceCulture);
            }
        }
        public static string IsColumnNamesInFirstRow {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27866), resourceCulture);
            }
        }
        public static string IsPrinterToMediaAssignmentRequestedCheckboxContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28466), resourceCulture);
            }
        }
        public static string License {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28525), resourceCulture);
            }
        }
        public static string LicenseExpiryBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28533), resourceCulture);
            }
        }
        public static string LicenseExtensionInfo {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28492), resourceCulture);
            }
        }
        public static string LicenseHolderBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28505), resourceCulture);
            }
        }
        public static string LicenseInfoBackstageHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28592), resourceCulture);
            }
        }
        public static string LicenseRestartConfirmationContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28555), resourceCulture);
            }
        }
        public static string LicenseRestartConfirmationTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28661), resourceCulture);
            }
        }
        public static string LicenseTypeRegisterDialog {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28629), resourceCulture);
            }
        }
        public static string LicenseTypesTooltipContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28207), resourceCulture);
            }
        }
        public static string LicenseTypesTooltipHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28162), resourceCulture);
            }
        }
        public static string LoadLicenseFileFilterText {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28260), resourceCulture);
            }
        }
        public static string LoadLicenseFileTooltip {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28286), resourceCulture);
            }
        }
        public static string LoggedInUserLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28245), resourceCulture);
            }
        }
        public static string LoginRequiredLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28327), resourceCulture);
            }
        }
        public static string MainTabAddSet {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28338), resourceCulture);
            }
        }
        public static string MainTabDuplicateSet {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28288), resourceCulture);
            }
        }
        public static string MainTabMarkerSetConfGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28316), resourceCulture);
            }
        }
        public static string MainTabRemoveSet {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28406), resourceCulture);
            }
        }
        public static string MainTabSearchSet {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28359), resourceCulture);
            }
        }
        public static string MainTabSearchSetConfGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28368), resourceCulture);
            }
        }
        public static string MainToolsRibbonTabHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26922), resourceCulture);
            }
        }
        public static string MapMaterialStepDescription {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26883), resourceCulture);
            }
        }
        public static string MapMaterialStepTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26982), resourceCulture);
            }
        }
        public static string MarkerContentLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26995), resourceCulture);
            }
        }
        public static string MarkerOrientationHorizontal {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26965), resourceCulture);
            }
        }
        public static string MarkerOrientationVertical {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27049), resourceCulture);
            }
        }
        public static string MarkerPrinterHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27011), resourceCulture);
            }
        }
        public static string MarkerSetName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27039), resourceCulture);
            }
        }
        public static string MarkerSetNameHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27117), resourceCulture);
            }
        }
        public static string MarkerSetNameWatermark {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27129), resourceCulture);
            }
        }
        public static string MarkerSetSelectedMedia {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27088), resourceCulture);
            }
        }
        public static string MarkersSet {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26671), resourceCulture);
            }
        }
        public static string MediaDescriptorLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26674), resourceCulture);
            }
        }
        public static string MediaSelectorOptionButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26646), resourceCulture);
            }
        }
        public static string MissingFileContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26743), resourceCulture);
            }
        }
        public static string MissingFileTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26690), resourceCulture);
            }
        }
        public static string New {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26707), resourceCulture);
            }
        }
        public static string NewDocumentMarkerSetTemplate {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26719), resourceCulture);
            }
        }
        public static string NextButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26812), resourceCulture);
            }
        }
        public static string NoLicensePopupContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26766), resourceCulture);
            }
        }
        public static string NoLicensePopupTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26852), resourceCulture);
            }
        }
        public static string NonstandardAvailabilityMaterial {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26864), resourceCulture);
            }
        }
        public static string NonstandardProducts {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(26832), resourceCulture);
            }
        }
        public static string Open {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27436), resourceCulture);
            }
        }
        public static string OpenExcelFileFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27433), resourceCulture);
            }
        }
        public static string OpenExcelMapFileFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27397), resourceCulture);
            }
        }
        public static string OpenFromDisk {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27420), resourceCulture);
            }
        }
        public static string PaddingCharRequiredErrorMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27489), resourceCulture);
            }
        }
        public static string PreviewLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27457), resourceCulture);
            }
        }
        public static string PreviousButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27485), resourceCulture);
            }
        }
        public static string PrintDialogAvailablePrinters {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27563), resourceCulture);
            }
        }
        public static string PrintDialogAvailablePrintersHelpText {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27528), resourceCulture);
            }
        }
        public static string PrintDialogAvailablePrintersHelpTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27637), resourceCulture);
            }
        }
        public static string PrintDialogCopies {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27603), resourceCulture);
            }
        }
        public static string PrintDialogCustomRangeValidationEmpty {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27181), resourceCulture);
            }
        }
        public static string PrintDialogCustomRangeValidationInvalid {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27147), resourceCulture);
            }
        }
        public static string PrintDialogCustomRangeValidationOutOfScope {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27251), resourceCulture);
            }
        }
        public static string PrintDialogHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27302), resourceCulture);
            }
        }
        public static string PrintDialogLoadingPreviewMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27312), resourceCulture);
            }
        }
        public static string PrintDialogNoPrintersFallbackMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27281), resourceCulture);
            }
        }
        public static string PrintDialogPreviewSummaryMessageFrom {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27390), resourceCulture);
            }
        }
        public static string PrintDialogPreviewSummaryMessageTo {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(27355), resourceCulture);
            }
        }
        public static string PrintDialogPreviewSummaryMessageTotal {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29958), resourceCulture);
            }
        }
        public static string PrintDialogPrintButtonLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30060), resourceCulture);
            }
        }
        public static string PrintDialogPrintRange {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30016), resourceCulture);
            }
        }
        public static string PrintDialogPrintRangeAll {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30046), resourceCulture);
            }
        }
        public static string PrintDialogPrintRangeRange {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30135), resourceCulture);
            }
        }
        public static string PrintDialogPrintRangeSelected {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30090), resourceCulture);
            }
        }
        public static string PrintDialogReverseOrder {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30184), resourceCulture);
            }
        }
        public static string PrintDialogSaveButtonLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30144), resourceCulture);
            }
        }
        public static string PrintDialogSummary {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30171), resourceCulture);
            }
        }
        public static string PrintDialogSummaryMarkersCount {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29750), resourceCulture);
            }
        }
        public static string PrintDialogSummaryProfileLength {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29717), resourceCulture);
            }
        }
        public static string PrintDialogTearOffInfo {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29813), resourceCulture);
            }
        }
        public static string PrintDialogTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29772), resourceCulture);
            }
        }
        public static string PrinterBackupButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29789), resourceCulture);
            }
        }
        public static string PrinterBackupHeaderContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29872), resourceCulture);
            }
        }
        public static string PrinterBackupRestrictions {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29835), resourceCulture);
            }
        }
        public static string PrinterRestoreButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29933), resourceCulture);
            }
        }
        public static string PrintFirstButtonLabel {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29889), resourceCulture);
            }
        }
        public static string PrintingDeviceFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29919), resourceCulture);
            }
        }
        public static string ProductCategoryFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30516), resourceCulture);
            }
        }
        public static string ProductCodeHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30466), resourceCulture);
            }
        }
        public static string ProductDimensionsHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30492), resourceCulture);
            }
        }
        public static string ProductFamilyFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30580), resourceCulture);
            }
        }
        public static string ProductFamilyHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30528), resourceCulture);
            }
        }
        public static string ProductImageHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30556), resourceCulture);
            }
        }
        public static string ProductStandardHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30639), resourceCulture);
            }
        }
        public static string ProjectPaneHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30597), resourceCulture);
            }
        }
        public static string RalsalorFile {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30615), resourceCulture);
            }
        }
        public static string Redo {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30619), resourceCulture);
            }
        }
        public static string RefreshLicenseBackstage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30688), resourceCulture);
            }
        }
        public static string RegisterLicenseHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30712), resourceCulture);
            }
        }
        public static string ReminderLicensePopupContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30678), resourceCulture);
            }
        }
        public static string ReminderLicensePopupTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30250), resourceCulture);
            }
        }
        public static string RemoveFilter {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30220), resourceCulture);
            }
        }
        public static string RenderingOptionExtent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30225), resourceCulture);
            }
        }
        public static string RenderingOptionStandard {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30319), resourceCulture);
            }
        }
        public static string RibbonAddMarkerButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30279), resourceCulture);
            }
        }
        public static string RibbonClipboardGroupCopyButtonName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30301), resourceCulture);
            }
        }
        public static string RibbonClipboardGroupCutButtonName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30392), resourceCulture);
            }
        }
        public static string RibbonClipboardGroupName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30362), resourceCulture);
            }
        }
        public static string RibbonClipboardGroupPasteButtonName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30451), resourceCulture);
            }
        }
        public static string RibbonDocumentTemplateAsDefault {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(30431), resourceCulture);
            }
        }
        public static string RibbonDocumentTemplateFromDefault {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28991), resourceCulture);
            }
        }
        public static string RibbonDocumentTemplateGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28953), resourceCulture);
            }
        }
        public static string RibbonInversionApply {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29053), resourceCulture);
            }
        }
        public static string RibbonInversionGroupName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29002), resourceCulture);
            }
        }
        public static string RibbonInversionSettings {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29091), resourceCulture);
            }
        }
        public static string RibbonMarkerElementsGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29115), resourceCulture);
            }
        }
        public static string RibbonProgramLanguageGallery {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29085), resourceCulture);
            }
        }
        public static string RibbonProgramLanguageGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29170), resourceCulture);
            }
        }
        public static string RibbonRemoveMarkerButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29141), resourceCulture);
            }
        }
        public static string RibbonSequenceDropDown {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28718), resourceCulture);
            }
        }
        public static string RibbonSymbolsDropDown {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28677), resourceCulture);
            }
        }
        public static string Save {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28691), resourceCulture);
            }
        }
        public static string SaveAs {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28696), resourceCulture);
            }
        }
        public static string ScaleGroupName {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28775), resourceCulture);
            }
        }
        public static string SearchBoxWatermark {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28790), resourceCulture);
            }
        }
        public static string SequenceBoxApplySequence {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28737), resourceCulture);
            }
        }
        public static string SequenceBoxEnd {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28762), resourceCulture);
            }
        }
        public static string SequenceBoxPadding {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28841), resourceCulture);
            }
        }
        public static string SequenceBoxPaddingChar {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28804), resourceCulture);
            }
        }
        public static string SequenceBoxPaddingDirection {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28819), resourceCulture);
            }
        }
        public static string SequenceBoxPaddingLeft {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28919), resourceCulture);
            }
        }
        public static string SequenceBoxPaddingRight {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(28878), resourceCulture);
            }
        }
        public static string SequenceBoxStart {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29478), resourceCulture);
            }
        }
        public static string SequenceBoxStep {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29495), resourceCulture);
            }
        }
        public static string SequenceOpenAdvancedSequenceDialog {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29447), resourceCulture);
            }
        }
        public static string SerialNumberTooltipContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29538), resourceCulture);
            }
        }
        public static string SerialNumberTooltipHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29509), resourceCulture);
            }
        }
        public static string ShareFileModalAddUserLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29535), resourceCulture);
            }
        }
        public static string ShareFileModalCanEditComboboxItem {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29625), resourceCulture);
            }
        }
        public static string ShareFileModalCanReadComboboxItem {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29595), resourceCulture);
            }
        }
        public static string ShareFileModalManageButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29637), resourceCulture);
            }
        }
        public static string ShareFileModalShareButtonContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29223), resourceCulture);
            }
        }
        public static string ShareFileModalSharedForLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29184), resourceCulture);
            }
        }
        public static string SortingModeCollated {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29292), resourceCulture);
            }
        }
        public static string SortingModeHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29304), resourceCulture);
            }
        }
        public static string SortingModeUncollated {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29258), resourceCulture);
            }
        }
        public static string SpreadsheetsLabelContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29344), resourceCulture);
            }
        }
        public static string StandardAvailabilityMaterial {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29369), resourceCulture);
            }
        }
        public static string StandardProducts {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29342), resourceCulture);
            }
        }
        public static string StartValueRequiredErrorMessage {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29423), resourceCulture);
            }
        }
        public static string SupportedDevicesHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(29390), resourceCulture);
            }
        }
        public static string SymbolBoxCurrencyAndOtherGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32037), resourceCulture);
            }
        }
        public static string SymbolBoxCyrillicGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32004), resourceCulture);
            }
        }
        public static string SymbolBoxElectricalGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32019), resourceCulture);
            }
        }
        public static string SymbolBoxEuropeanGroup {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32116), resourceCulture);
            }
        }
        public static string TrialButton {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32067), resourceCulture);
            }
        }
        public static string TypeColumnHeaderContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32087), resourceCulture);
            }
        }
        public static string Undo {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32175), resourceCulture);
            }
        }
        public static string UnwritableDirectoryDialogContent {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32180), resourceCulture);
            }
        }
        public static string UnwritableDirectoryDialogTitle {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32149), resourceCulture);
            }
        }
        public static string ValidationActivationCodeLength {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32244), resourceCulture);
            }
        }
        public static string ValidationCompanyNameLength {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(32203), resourceCulture);
            }
        }
        public static string ValidationEmailAddress {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(31791), resourceCulture);
            }
        }
        public static string ValidationFirstNameLength {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(31750), resourceCulture);
            }
        }
        public static string ValidationLastNameLength {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(31768), resourceCulture);
            }
        }
        public static string ValidationLicenseSerialLength {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(31857), resourceCulture);
            }
        }
        public static string ViewRibbonTabHeader {
            get {
                return ResourceManager.GetString(ResourceStrings.Get(31831), resourceCulture);
            }
        }
    }
}
