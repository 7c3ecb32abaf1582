namespace Ralsalor.Business.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode()]
    public class Resources
    {
        private static ResourceManager ResourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(ResourceMan, null))
                {
                    ResourceMan = new ResourceManager("Ralsalor.Business.Properties.Resources", typeof(Resources).Assembly);
                }

                return ResourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string BrokenSolutionFilePopupContent => ResourceManager.GetString("BrokenSolutionFilePopupContent", resourceCulture);

        public static string BrokenSolutionFilePopupTitle => ResourceManager.GetString("BrokenSolutionFilePopupTitle", resourceCulture);

        public static string CloudErrorEmptyProject => ResourceManager.GetString("CloudErrorEmptyProject", resourceCulture);

        public static string CloudErrorImproperLock => ResourceManager.GetString("CloudErrorImproperLock", resourceCulture);

        public static string CloudErrorInternetConnection => ResourceManager.GetString("CloudErrorInternetConnection", resourceCulture);

        public static string CloudErrorLockCreation => ResourceManager.GetString("CloudErrorLockCreation", resourceCulture);

        public static string CloudServerResponseErrorTitle => ResourceManager.GetString("CloudServerResponseErrorTitle", resourceCulture);

        public static string DimensionDescriptionArea => ResourceManager.GetString("DimensionDescriptionArea", resourceCulture);

        public static string DimensionDescriptionDiameter => ResourceManager.GetString("DimensionDescriptionDiameter", resourceCulture);

        public static string DimensionDescriptionHeight => ResourceManager.GetString("DimensionDescriptionHeight", resourceCulture);

        public static string DimensionDescriptionLength => ResourceManager.GetString("DimensionDescriptionLength", resourceCulture);

        public static string DimensionDescriptionPPQWxH => ResourceManager.GetString("DimensionDescriptionPPQWxH", resourceCulture);

        public static string DimensionDescriptionWMLadder => ResourceManager.GetString("DimensionDescriptionWMLadder", resourceCulture);

        public static string MigrationConfirmationPopupContent => ResourceManager.GetString("MigrationConfirmationPopupContent", resourceCulture);

        public static string MigrationConfirmationPopupTitle => ResourceManager.GetString("MigrationConfirmationPopupTitle", resourceCulture);

        public static string OpenFileBusyContent => ResourceManager.GetString("OpenFileBusyContent", resourceCulture);

        public static string ProjectLockFileNamePatternProper => ResourceManager.GetString("ProjectLockFileNamePatternProper", resourceCulture);

        public static string Ralsalor4 => ResourceManager.GetString("Ralsalor4", resourceCulture);

        public static string RalsalorFile => ResourceManager.GetString("RalsalorFile", resourceCulture);

        public static string ReadonlySolutionMigrationNeededPopupContent => ResourceManager.GetString("ReadonlySolutionMigrationNeededPopupContent", resourceCulture);

        public static string ReadonlySolutionMigrationNeededPopupTitle => ResourceManager.GetString("ReadonlySolutionMigrationNeededPopupTitle", resourceCulture);

        public static string ReadonlySolutionPopupContent => ResourceManager.GetString("ReadonlySolutionPopupContent", resourceCulture);

        public static string ReadonlySolutionPopupTitle => ResourceManager.GetString("ReadonlySolutionPopupTitle", resourceCulture);

        public static string SavingOverlayMessage => ResourceManager.GetString("SavingOverlayMessage", resourceCulture);

        public static string UnableToOpenSolutionPopupContent => ResourceManager.GetString("UnableToOpenSolutionPopupContent", resourceCulture);

        public static string UnableToOpenSolutionPopupTitle => ResourceManager.GetString("UnableToOpenSolutionPopupTitle", resourceCulture);

        public static string UnableToSaveProjectPopupContent => ResourceManager.GetString("UnableToSaveProjectPopupContent", resourceCulture);

        public static string UnauthorizedAccessExceptionPopupMessageFormat => ResourceManager.GetString("UnauthorizedAccessExceptionPopupMessageFormat", resourceCulture);

        public static string UnauthorizedAccessExceptionPopupTitle => ResourceManager.GetString("UnauthorizedAccessExceptionPopupTitle", resourceCulture);
    }
}
