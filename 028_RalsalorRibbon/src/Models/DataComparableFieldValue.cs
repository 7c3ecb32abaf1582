namespace Ralsalor.Ribbon.Models
{
    /// <summary>
    /// Product groups of the new-document media filter; as a bool (zero false) the value equals
    /// the medium's IsStandard.
    /// </summary>
    public enum DataComparableFieldValue
    {
        NonstandardProduct = 0,
        StandardProduct = 1
    }
}
