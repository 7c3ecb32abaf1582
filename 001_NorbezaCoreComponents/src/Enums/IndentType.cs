// ReSharper disable InconsistentNaming
namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Members take implicit values in declaration order, from Single as 0 to Quadruple as 4.
    /// </summary>
    public enum IndentType
    {
        Single,
        Double90,
        Double180,
        Triple,
        Quadruple
    }
}
