/*
 * Printer versions with values 0, 1 and 3; no member has the value 2.
 */
namespace Ralsalor.Printers.TSeries.Enums
{
    public enum PrinterVersion
    {
        Mk2100,
        Mk2500,
        T2000 = 3
    }
}
