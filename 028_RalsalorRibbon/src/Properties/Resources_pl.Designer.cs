namespace Ralsalor.Ribbon.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources_pl
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources_pl()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager(fi.bnr(11652), typeof(Resources_pl).Assembly));

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get => 
                resourceCulture;
            set => 
                resourceCulture = value;
        }

        public static string AcquireHolderFailedLicenseBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(11773), resourceCulture);
        }

        public static string AcquireHolderLicenseBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(11729), resourceCulture);
        }

        public static string ActivateRalsalorButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(4671), resourceCulture);
        }

        public static string ActivationAccountButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(4613), resourceCulture);
        }

        public static string ActivationAddress
        {
            get => 
                ResourceManager.GetString(fi.bnr(4717), resourceCulture);
        }

        public static string ActivationCity
        {
            get => 
                ResourceManager.GetString(fi.bnr(4735), resourceCulture);
        }

        public static string ActivationCodeBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(4684), resourceCulture);
        }

        public static string ActivationCodeHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(4692), resourceCulture);
        }

        public static string ActivationCompanyName
        {
            get => 
                ResourceManager.GetString(fi.bnr(4795), resourceCulture);
        }

        public static string ActivationCountry
        {
            get => 
                ResourceManager.GetString(fi.bnr(4737), resourceCulture);
        }

        public static string ActivationEmail
        {
            get => 
                ResourceManager.GetString(fi.bnr(4755), resourceCulture);
        }

        public static string ActivationFirstName
        {
            get => 
                ResourceManager.GetString(fi.bnr(4835), resourceCulture);
        }

        public static string ActivationLastName
        {
            get => 
                ResourceManager.GetString(fi.bnr(4855), resourceCulture);
        }

        public static string ActivationLicenseHolder
        {
            get => 
                ResourceManager.GetString(fi.bnr(4824), resourceCulture);
        }

        public static string ActivationMethodSelection
        {
            get => 
                ResourceManager.GetString(fi.bnr(4896), resourceCulture);
        }

        public static string ActivationNewsletter
        {
            get => 
                ResourceManager.GetString(fi.bnr(4874), resourceCulture);
        }

        public static string ActivationOfflineAddress
        {
            get => 
                ResourceManager.GetString(fi.bnr(4881), resourceCulture);
        }

        public static string ActivationOfflineButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(4984), resourceCulture);
        }

        public static string ActivationOfflineText
        {
            get => 
                ResourceManager.GetString(fi.bnr(4928), resourceCulture);
        }

        public static string ActivationOnlineButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(4950), resourceCulture);
        }

        public static string ActivationOnlineDisabledReason
        {
            get => 
                ResourceManager.GetString(fi.bnr(5055), resourceCulture);
        }

        public static string ActivationNorbezaAccountAdvantage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5020), resourceCulture);
        }

        public static string ActivationPersonalInfo
        {
            get => 
                ResourceManager.GetString(fi.bnr(5119), resourceCulture);
        }

        public static string ActivationPhone
        {
            get => 
                ResourceManager.GetString(fi.bnr(5060), resourceCulture);
        }

        public static string ActivationPopupTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(5076), resourceCulture);
        }

        public static string ActivationPostalCode
        {
            get => 
                ResourceManager.GetString(fi.bnr(4155), resourceCulture);
        }

        public static string ActivationRalsalorId
        {
            get => 
                ResourceManager.GetString(fi.bnr(4110), resourceCulture);
        }

        public static string ActivationRequiredField
        {
            get => 
                ResourceManager.GetString(fi.bnr(4114), resourceCulture);
        }

        public static string ActivationSerialNumber
        {
            get => 
                ResourceManager.GetString(fi.bnr(4218), resourceCulture);
        }

        public static string AdvancedBackstageDisabledPrinter
        {
            get => 
                ResourceManager.GetString(fi.bnr(4163), resourceCulture);
        }

        public static string AdvancedBackstageEnableDisableHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(4258), resourceCulture);
        }

        public static string AdvancedBackstageEnableDisableRefreshButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(4249), resourceCulture);
        }

        public static string AdvancedBackstageEnableDisableSaveButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(4341), resourceCulture);
        }

        public static string AdvancedBackstageEnabledPrinter
        {
            get => 
                ResourceManager.GetString(fi.bnr(4396), resourceCulture);
        }

        public static string AdvancedBackstageHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(4364), resourceCulture);
        }

        public static string ApplyButtonLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(4372), resourceCulture);
        }

        public static string AttachToCurrentProjectRadio
        {
            get => 
                ResourceManager.GetString(fi.bnr(4455), resourceCulture);
        }

        public static string AvailabilityGroupFilter
        {
            get => 
                ResourceManager.GetString(fi.bnr(4419), resourceCulture);
        }

        public static string Close
        {
            get => 
                ResourceManager.GetString(fi.bnr(4523), resourceCulture);
        }

        public static string CloudFileDeleteDialogContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(4513), resourceCulture);
        }

        public static string CloudFileDeleteDialogTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(4492), resourceCulture);
        }

        public static string CloudFileSharedByLabelContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(4585), resourceCulture);
        }

        public static string CloudNorbezaConnectionErrorLabelContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(4599), resourceCulture);
        }

        public static string CloudNorbezaUserForbiddenLabelContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(5676), resourceCulture);
        }

        public static string ColorHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(5635), resourceCulture);
        }

        public static string CreateMarkerSetButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(5663), resourceCulture);
        }

        public static string CreateNewProjectRadio
        {
            get => 
                ResourceManager.GetString(fi.bnr(5733), resourceCulture);
        }

        public static string DataPolicyClause
        {
            get => 
                ResourceManager.GetString(fi.bnr(5707), resourceCulture);
        }

        public static string DaysToExpireBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5722), resourceCulture);
        }

        public static string DecimalSpanErrorMessageFormat
        {
            get => 
                ResourceManager.GetString(fi.bnr(5792), resourceCulture);
        }

        public static string DoubleHeadedSingleSidePrintingMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5774), resourceCulture);
        }

        public static string EndValueRequiredErrorMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5860), resourceCulture);
        }

        public static string Error
        {
            get => 
                ResourceManager.GetString(fi.bnr(5827), resourceCulture);
        }

        public static string ErrorCannotStartBrowser
        {
            get => 
                ResourceManager.GetString(fi.bnr(5849), resourceCulture);
        }

        public static string ExpiredLicensePopupContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(5921), resourceCulture);
        }

        public static string ExpiredLicensePopupTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(5898), resourceCulture);
        }

        public static string ExtendLicenseBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5909), resourceCulture);
        }

        public static string FavoriteProfileTooltip
        {
            get => 
                ResourceManager.GetString(fi.bnr(6010), resourceCulture);
        }

        public static string FileBrowserFileCrawler
        {
            get => 
                ResourceManager.GetString(fi.bnr(5955), resourceCulture);
        }

        public static string FileBrowserFileDialog
        {
            get => 
                ResourceManager.GetString(fi.bnr(6056), resourceCulture);
        }

        public static string FileBrowserRecentFiles
        {
            get => 
                ResourceManager.GetString(fi.bnr(6078), resourceCulture);
        }

        public static string FileBrowserSharedCloudFiles
        {
            get => 
                ResourceManager.GetString(fi.bnr(6023), resourceCulture);
        }

        public static string FileEnumerationError
        {
            get => 
                ResourceManager.GetString(fi.bnr(6115), resourceCulture);
        }

        public static string FileModificationDateLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(6134), resourceCulture);
        }

        public static string FileNameLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(6096), resourceCulture);
        }

        public static string FullLicenseButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(5166), resourceCulture);
        }

        public static string GetTrialKeyButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(5168), resourceCulture);
        }

        public static string GetTrialKeyText
        {
            get => 
                ResourceManager.GetString(fi.bnr(5122), resourceCulture);
        }

        public static string HalogenHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(5138), resourceCulture);
        }

        public static string HalogenTooltip
        {
            get => 
                ResourceManager.GetString(fi.bnr(5216), resourceCulture);
        }

        public static string HexadecimalSpanErrorMessageFormat
        {
            get => 
                ResourceManager.GetString(fi.bnr(5233), resourceCulture);
        }

        public static string HomeFolder
        {
            get => 
                ResourceManager.GetString(fi.bnr(5203), resourceCulture);
        }

        public static string HttpRequestError
        {
            get => 
                ResourceManager.GetString(fi.bnr(5292), resourceCulture);
        }

        public static string InvalidValueErrorMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5311), resourceCulture);
        }

        public static string IsPrinterToMediaAssignmentRequestedCheckboxContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(5254), resourceCulture);
        }

        public static string License
        {
            get => 
                ResourceManager.GetString(fi.bnr(5323), resourceCulture);
        }

        public static string LicenseExpiryBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5315), resourceCulture);
        }

        public static string LicenseExtensionInfo
        {
            get => 
                ResourceManager.GetString(fi.bnr(5416), resourceCulture);
        }

        public static string LicenseHolderBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(5439), resourceCulture);
        }

        public static string LicenseInfoBackstageHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(5380), resourceCulture);
        }

        public static string LicenseRestartConfirmationContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(5473), resourceCulture);
        }

        public static string LicenseRestartConfirmationTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(5443), resourceCulture);
        }

        public static string LicenseTypeRegisterDialog
        {
            get => 
                ResourceManager.GetString(fi.bnr(5539), resourceCulture);
        }

        public static string LicenseTypesTooltipContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(5517), resourceCulture);
        }

        public static string LicenseTypesTooltipHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(5526), resourceCulture);
        }

        public static string LoadLicenseFileFilterText
        {
            get => 
                ResourceManager.GetString(fi.bnr(5616), resourceCulture);
        }

        public static string LoadLicenseFileTooltip
        {
            get => 
                ResourceManager.GetString(fi.bnr(5594), resourceCulture);
        }

        public static string LoggedInUserLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(6691), resourceCulture);
        }

        public static string LoginRequiredLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(6709), resourceCulture);
        }

        public static string MainTabAddSet
        {
            get => 
                ResourceManager.GetString(fi.bnr(6662), resourceCulture);
        }

        public static string MainTabDuplicateSet
        {
            get => 
                ResourceManager.GetString(fi.bnr(6676), resourceCulture);
        }

        public static string MainTabMarkerSetConfGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(6776), resourceCulture);
        }

        public static string MainTabRemoveSet
        {
            get => 
                ResourceManager.GetString(fi.bnr(6722), resourceCulture);
        }

        public static string MainTabSearchSet
        {
            get => 
                ResourceManager.GetString(fi.bnr(6741), resourceCulture);
        }

        public static string MainTabSearchSetConfGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(6820), resourceCulture);
        }

        public static string MainToolsRibbonTabHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(6798), resourceCulture);
        }

        public static string MarkerOrientationHorizontal
        {
            get => 
                ResourceManager.GetString(fi.bnr(6889), resourceCulture);
        }

        public static string MarkerOrientationVertical
        {
            get => 
                ResourceManager.GetString(fi.bnr(6901), resourceCulture);
        }

        public static string MarkerPrinterHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(6879), resourceCulture);
        }

        public static string MarkerSetName
        {
            get => 
                ResourceManager.GetString(fi.bnr(6947), resourceCulture);
        }

        public static string MarkerSetNameHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(6961), resourceCulture);
        }

        public static string MarkerSetNameWatermark
        {
            get => 
                ResourceManager.GetString(fi.bnr(6917), resourceCulture);
        }

        public static string MarkerSetSelectedMedia
        {
            get => 
                ResourceManager.GetString(fi.bnr(7018), resourceCulture);
        }

        public static string MarkersSet
        {
            get => 
                ResourceManager.GetString(fi.bnr(7027), resourceCulture);
        }

        public static string MissingFileContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(6988), resourceCulture);
        }

        public static string MissingFileTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(6993), resourceCulture);
        }

        public static string New
        {
            get => 
                ResourceManager.GetString(fi.bnr(7072), resourceCulture);
        }

        public static string NewDocumentMarkerSetTemplate
        {
            get => 
                ResourceManager.GetString(fi.bnr(7076), resourceCulture);
        }

        public static string NoLicensePopupContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(7043), resourceCulture);
        }

        public static string NoLicensePopupTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(7145), resourceCulture);
        }

        public static string NonstandardAvailabilityMaterial
        {
            get => 
                ResourceManager.GetString(fi.bnr(7165), resourceCulture);
        }

        public static string NonstandardProducts
        {
            get => 
                ResourceManager.GetString(fi.bnr(7133), resourceCulture);
        }

        public static string Open
        {
            get => 
                ResourceManager.GetString(fi.bnr(6177), resourceCulture);
        }

        public static string OpenFromDisk
        {
            get => 
                ResourceManager.GetString(fi.bnr(6180), resourceCulture);
        }

        public static string PaddingCharRequiredErrorMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(6195), resourceCulture);
        }

        public static string PrintDialogAvailablePrinters
        {
            get => 
                ResourceManager.GetString(fi.bnr(6163), resourceCulture);
        }

        public static string PrintDialogAvailablePrintersHelpText
        {
            get => 
                ResourceManager.GetString(fi.bnr(6270), resourceCulture);
        }

        public static string PrintDialogAvailablePrintersHelpTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(6229), resourceCulture);
        }

        public static string PrintDialogCopies
        {
            get => 
                ResourceManager.GetString(fi.bnr(6283), resourceCulture);
        }

        public static string PrintDialogCustomRangeValidationEmpty
        {
            get => 
                ResourceManager.GetString(fi.bnr(6301), resourceCulture);
        }

        public static string PrintDialogCustomRangeValidationInvalid
        {
            get => 
                ResourceManager.GetString(fi.bnr(6387), resourceCulture);
        }

        public static string PrintDialogCustomRangeValidationOutOfScope
        {
            get => 
                ResourceManager.GetString(fi.bnr(6443), resourceCulture);
        }

        public static string PrintDialogHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(6404), resourceCulture);
        }

        public static string PrintDialogLoadingPreviewMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(6422), resourceCulture);
        }

        public static string PrintDialogNoPrintersFallbackMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(6473), resourceCulture);
        }

        public static string PrintDialogPreviewSummaryMessageFrom
        {
            get => 
                ResourceManager.GetString(fi.bnr(6572), resourceCulture);
        }

        public static string PrintDialogPreviewSummaryMessageTo
        {
            get => 
                ResourceManager.GetString(fi.bnr(6531), resourceCulture);
        }

        public static string PrintDialogPreviewSummaryMessageTotal
        {
            get => 
                ResourceManager.GetString(fi.bnr(6628), resourceCulture);
        }

        public static string PrintDialogPrintButtonLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(6618), resourceCulture);
        }

        public static string PrintDialogPrintRange
        {
            get => 
                ResourceManager.GetString(fi.bnr(7718), resourceCulture);
        }

        public static string PrintDialogPrintRangeAll
        {
            get => 
                ResourceManager.GetString(fi.bnr(7692), resourceCulture);
        }

        public static string PrintDialogPrintRangeRange
        {
            get => 
                ResourceManager.GetString(fi.bnr(7703), resourceCulture);
        }

        public static string PrintDialogPrintRangeSelected
        {
            get => 
                ResourceManager.GetString(fi.bnr(7792), resourceCulture);
        }

        public static string PrintDialogReverseOrder
        {
            get => 
                ResourceManager.GetString(fi.bnr(7774), resourceCulture);
        }

        public static string PrintDialogSaveButtonLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(7846), resourceCulture);
        }

        public static string PrintDialogSummary
        {
            get => 
                ResourceManager.GetString(fi.bnr(7811), resourceCulture);
        }

        public static string PrintDialogSummaryMarkersCount
        {
            get => 
                ResourceManager.GetString(fi.bnr(7828), resourceCulture);
        }

        public static string PrintDialogSummaryProfileLength
        {
            get => 
                ResourceManager.GetString(fi.bnr(7925), resourceCulture);
        }

        public static string PrintDialogTearOffInfo
        {
            get => 
                ResourceManager.GetString(fi.bnr(7893), resourceCulture);
        }

        public static string PrintDialogTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(7994), resourceCulture);
        }

        public static string PrinterBackupButtonContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(7949), resourceCulture);
        }

        public static string PrinterBackupHeaderContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(7958), resourceCulture);
        }

        public static string PrinterBackupRestrictions
        {
            get => 
                ResourceManager.GetString(fi.bnr(8051), resourceCulture);
        }

        public static string PrinterRestoreButtonContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(8029), resourceCulture);
        }

        public static string PrintFirstButtonLabel
        {
            get => 
                ResourceManager.GetString(fi.bnr(8121), resourceCulture);
        }

        public static string PrintingDeviceFilter
        {
            get => 
                ResourceManager.GetString(fi.bnr(8079), resourceCulture);
        }

        public static string ProductCategoryFilter
        {
            get => 
                ResourceManager.GetString(fi.bnr(8082), resourceCulture);
        }

        public static string ProductCodeHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(8184), resourceCulture);
        }

        public static string ProductDimensionsHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(8138), resourceCulture);
        }

        public static string ProductFamilyFilter
        {
            get => 
                ResourceManager.GetString(fi.bnr(8146), resourceCulture);
        }

        public static string ProductFamilyHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(7206), resourceCulture);
        }

        public static string ProductImageHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(7178), resourceCulture);
        }

        public static string ProductStandardHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(7199), resourceCulture);
        }

        public static string ProjectPaneHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(7269), resourceCulture);
        }

        public static string RalsalorFile
        {
            get => 
                ResourceManager.GetString(fi.bnr(7287), resourceCulture);
        }

        public static string Redo
        {
            get => 
                ResourceManager.GetString(fi.bnr(7235), resourceCulture);
        }

        public static string RefreshLicenseBackstage
        {
            get => 
                ResourceManager.GetString(fi.bnr(7238), resourceCulture);
        }

        public static string RegisterLicenseHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(7342), resourceCulture);
        }

        public static string ReminderLicensePopupContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(7348), resourceCulture);
        }

        public static string ReminderLicensePopupTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(7312), resourceCulture);
        }

        public static string RemoveFilter
        {
            get => 
                ResourceManager.GetString(fi.bnr(7418), resourceCulture);
        }

        public static string RenderingOptionExtent
        {
            get => 
                ResourceManager.GetString(fi.bnr(7369), resourceCulture);
        }

        public static string RenderingOptionStandard
        {
            get => 
                ResourceManager.GetString(fi.bnr(7391), resourceCulture);
        }

        public static string RibbonAddMarkerButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(7463), resourceCulture);
        }

        public static string RibbonClipboardGroupCopyButtonName
        {
            get => 
                ResourceManager.GetString(fi.bnr(7437), resourceCulture);
        }

        public static string RibbonClipboardGroupCutButtonName
        {
            get => 
                ResourceManager.GetString(fi.bnr(7534), resourceCulture);
        }

        public static string RibbonClipboardGroupName
        {
            get => 
                ResourceManager.GetString(fi.bnr(7488), resourceCulture);
        }

        public static string RibbonClipboardGroupPasteButtonName
        {
            get => 
                ResourceManager.GetString(fi.bnr(7595), resourceCulture);
        }

        public static string RibbonDocumentTemplateAsDefault
        {
            get => 
                ResourceManager.GetString(fi.bnr(7567), resourceCulture);
        }

        public static string RibbonDocumentTemplateFromDefault
        {
            get => 
                ResourceManager.GetString(fi.bnr(7663), resourceCulture);
        }

        public static string RibbonDocumentTemplateGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(7617), resourceCulture);
        }

        public static string RibbonInversionApply
        {
            get => 
                ResourceManager.GetString(fi.bnr(557), resourceCulture);
        }

        public static string RibbonInversionGroupName
        {
            get => 
                ResourceManager.GetString(fi.bnr(560), resourceCulture);
        }

        public static string RibbonInversionSettings
        {
            get => 
                ResourceManager.GetString(fi.bnr(539), resourceCulture);
        }

        public static string RibbonMarkerElementsGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(611), resourceCulture);
        }

        public static string RibbonProgramLanguageGallery
        {
            get => 
                ResourceManager.GetString(fi.bnr(589), resourceCulture);
        }

        public static string RibbonProgramLanguageGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(680), resourceCulture);
        }

        public static string RibbonRemoveMarkerButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(693), resourceCulture);
        }

        public static string RibbonSequenceDropDown
        {
            get => 
                ResourceManager.GetString(fi.bnr(668), resourceCulture);
        }

        public static string RibbonSymbolsDropDown
        {
            get => 
                ResourceManager.GetString(fi.bnr(741), resourceCulture);
        }

        public static string Save
        {
            get => 
                ResourceManager.GetString(fi.bnr(715), resourceCulture);
        }

        public static string SaveAs
        {
            get => 
                ResourceManager.GetString(fi.bnr(718), resourceCulture);
        }

        public static string ScaleGroupName
        {
            get => 
                ResourceManager.GetString(fi.bnr(711), resourceCulture);
        }

        public static string SearchBoxWatermark
        {
            get => 
                ResourceManager.GetString(fi.bnr(724), resourceCulture);
        }

        public static string SequenceBoxApplySequence
        {
            get => 
                ResourceManager.GetString(fi.bnr(825), resourceCulture);
        }

        public static string SequenceBoxEnd
        {
            get => 
                ResourceManager.GetString(fi.bnr(768), resourceCulture);
        }

        public static string SequenceBoxPadding
        {
            get => 
                ResourceManager.GetString(fi.bnr(785), resourceCulture);
        }

        public static string SequenceBoxPaddingChar
        {
            get => 
                ResourceManager.GetString(fi.bnr(866), resourceCulture);
        }

        public static string SequenceBoxPaddingDirection
        {
            get => 
                ResourceManager.GetString(fi.bnr(843), resourceCulture);
        }

        public static string SequenceBoxPaddingLeft
        {
            get => 
                ResourceManager.GetString(fi.bnr(855), resourceCulture);
        }

        public static string SequenceBoxPaddingRight
        {
            get => 
                ResourceManager.GetString(fi.bnr(956), resourceCulture);
        }

        public static string SequenceBoxStart
        {
            get => 
                ResourceManager.GetString(fi.bnr(900), resourceCulture);
        }

        public static string SequenceBoxStep
        {
            get => 
                ResourceManager.GetString(fi.bnr(919), resourceCulture);
        }

        public static string SequenceOpenAdvancedSequenceDialog
        {
            get => 
                ResourceManager.GetString(fi.bnr(999), resourceCulture);
        }

        public static string SerialNumberTooltipContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(984), resourceCulture);
        }

        public static string SerialNumberTooltipHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(37), resourceCulture);
        }

        public static string ShareFileModalAddUserLabelContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(15), resourceCulture);
        }

        public static string ShareFileModalCanEditComboboxItem
        {
            get => 
                ResourceManager.GetString(fi.bnr(97), resourceCulture);
        }

        public static string ShareFileModalCanReadComboboxItem
        {
            get => 
                ResourceManager.GetString(fi.bnr(67), resourceCulture);
        }

        public static string ShareFileModalManageButtonContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(165), resourceCulture);
        }

        public static string ShareFileModalShareButtonContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(135), resourceCulture);
        }

        public static string ShareFileModalSharedForLabelContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(230), resourceCulture);
        }

        public static string SortingModeCollated
        {
            get => 
                ResourceManager.GetString(fi.bnr(218), resourceCulture);
        }

        public static string SortingModeHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(302), resourceCulture);
        }

        public static string SortingModeUncollated
        {
            get => 
                ResourceManager.GetString(fi.bnr(304), resourceCulture);
        }

        public static string StandardAvailabilityMaterial
        {
            get => 
                ResourceManager.GetString(fi.bnr(262), resourceCulture);
        }

        public static string StandardProducts
        {
            get => 
                ResourceManager.GetString(fi.bnr(357), resourceCulture);
        }

        public static string StartValueRequiredErrorMessage
        {
            get => 
                ResourceManager.GetString(fi.bnr(372), resourceCulture);
        }

        public static string SupportedDevicesHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(341), resourceCulture);
        }

        public static string SymbolBoxCurrencyAndOtherGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(442), resourceCulture);
        }

        public static string SymbolBoxCyrillicGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(411), resourceCulture);
        }

        public static string SymbolBoxElectricalGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(480), resourceCulture);
        }

        public static string SymbolBoxEuropeanGroup
        {
            get => 
                ResourceManager.GetString(fi.bnr(459), resourceCulture);
        }

        public static string TrialButton
        {
            get => 
                ResourceManager.GetString(fi.bnr(464), resourceCulture);
        }

        public static string Undo
        {
            get => 
                ResourceManager.GetString(fi.bnr(1580), resourceCulture);
        }

        public static string UnwritableDirectoryDialogContent
        {
            get => 
                ResourceManager.GetString(fi.bnr(1571), resourceCulture);
        }

        public static string UnwritableDirectoryDialogTitle
        {
            get => 
                ResourceManager.GetString(fi.bnr(1538), resourceCulture);
        }

        public static string ValidationActivationCodeLength
        {
            get => 
                ResourceManager.GetString(fi.bnr(1635), resourceCulture);
        }

        public static string ValidationCompanyNameLength
        {
            get => 
                ResourceManager.GetString(fi.bnr(1600), resourceCulture);
        }

        public static string ValidationEmailAddress
        {
            get => 
                ResourceManager.GetString(fi.bnr(1708), resourceCulture);
        }

        public static string ValidationFirstNameLength
        {
            get => 
                ResourceManager.GetString(fi.bnr(1717), resourceCulture);
        }

        public static string ValidationLastNameLength
        {
            get => 
                ResourceManager.GetString(fi.bnr(1695), resourceCulture);
        }

        public static string ValidationLicenseSerialLength
        {
            get => 
                ResourceManager.GetString(fi.bnr(1766), resourceCulture);
        }

        public static string ViewRibbonTabHeader
        {
            get => 
                ResourceManager.GetString(fi.bnr(1732), resourceCulture);
        }
    }
}
