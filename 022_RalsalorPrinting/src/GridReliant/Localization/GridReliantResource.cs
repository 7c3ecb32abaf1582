namespace Ralsalor.Printing.GridReliant.Localization
{
    /// <summary>
    /// Keys of the localized words that import columns may hold; GridReliantLocalization reads
    /// each under its name.
    /// </summary>
    public enum GridReliantResource
    {
        SettingsAlignmentLeft,
        SettingsAlignmentCenter,
        SettingsAlignmentRight,
        SettingsAlignmentJustify,
        SettingsTrue,
        SettingsFalse,
        SettingsFeature
    }
}
