/*
 * Kind of a variable sequence part: names, marker number, time, date pieces, text or reference
 * field.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum VariableType
    {
        MarkerSetName = 0,
        ProjectName = 1,
        MarkerNumber = 2,
        Time = 3,
        DateDay = 4,
        DateMonth = 5,
        DateYear = 6,
        DateWeekOfYear = 7,
        Text = 8,
        ReferenceField = 9
    }
}
