/*
 * Kinds of variable sequence part, from names, numbers and dates to Text or ReferenceField.
 */
namespace Ralsalor.Core.ViewModels
{
	public enum VariableType
	{
		MarkerSetName,
		ProjectName,
		MarkerNumber,
		Time,
		DateDay,
		DateMonth,
		DateYear,
		DateWeekOfYear,
		Text,
		ReferenceField
	}
}
