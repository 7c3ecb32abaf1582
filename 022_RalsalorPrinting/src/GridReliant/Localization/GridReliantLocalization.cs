namespace Ralsalor.Printing.GridReliant.Localization
{
    /// <summary>
    /// Reads a localized word from this namespace's resource table in its current culture.
    /// </summary>
    public static class GridReliantLocalization
    {
        public static string GetLocalizedString(GridReliantResource key)
        {
            return Resources.ResourceManager.GetString(key.ToString(), Resources.Culture);
        }
    }
}
