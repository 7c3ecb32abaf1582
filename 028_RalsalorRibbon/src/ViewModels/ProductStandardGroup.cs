/*
 * Two product groups. By implicit numbering, NonStandardProducts is 0 and StandardProducts is 1.
 */
namespace Ralsalor.Ribbon.ViewModels
{
    public enum ProductStandardGroup
    {
        NonStandardProducts,
        StandardProducts
    }
}
