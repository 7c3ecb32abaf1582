namespace Ralsalor.Printing.CardPrinters
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class CardPrinterConstants
    {
        public const string ModuleName = nameof(CardPrinterModule);
    }
}
