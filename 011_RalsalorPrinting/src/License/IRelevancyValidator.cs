namespace Ralsalor.Printing.License
{
    /// <summary>
    /// Tells whether the licence state read at start-up is still in force now.
    /// </summary>
    public interface IRelevancyValidator
    {
        bool IsRelevant();
    }
}
