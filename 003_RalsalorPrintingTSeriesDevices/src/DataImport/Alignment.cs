/*
 * Six alignment choices, with numeric values zero to five set explicitly.
 */
namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public enum Alignment
	{
		Center = 0,
		CenterAll = 1,
		Left2 = 2,
		Left3 = 3,
		Left4 = 4,
		Left5 = 5
	}
}
