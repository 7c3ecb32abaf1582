using System;

/// <summary>
/// Licence data carried by an activation key.
/// </summary>
internal class LicenseRecord
{
    public LicenseRecord(DateTime stopDate)
    {
        StopDate = stopDate;
    }

    /// <summary>
    /// The licence ends at this date.
    /// </summary>
    public DateTime StopDate { get; }
}
