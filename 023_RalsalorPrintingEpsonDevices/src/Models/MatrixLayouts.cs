namespace Ralsalor.Printing.EpsonDevices.Models
{
    /// <summary>
    /// Sets whether markers fill a column or a row first.
    /// </summary>
    public enum MatrixLayouts
    {
        FillColumn = 0,

        FillRow = 1
    }
}
