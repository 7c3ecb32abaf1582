namespace Ralsalor.Core
{
    /// <summary>
    /// Positions of the backstage items, in menu order; OpenSpecificBackstageItemEvent names an
    /// item by its priority. The printing module's items sit at 40 and 41.
    /// </summary>
    public static class BackstageItemsPriority
    {
        public const byte ItemNew = 10;
        public const byte ItemOpen = 20;
        public const byte ItemSave = 25;
        public const byte ItemSaveAs = 30;
        public const byte ItemClose = 60;
        public const byte ItemAdvanced = 70;
        public const byte ItemLicense = 80;
    }
}
