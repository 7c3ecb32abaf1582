namespace Ralsalor.Printers.TSeries.Enums
{
    /// <summary>
    /// Members share the values 0, 1 and 2, so converting one of those values back to a name is
    /// ambiguous.
    /// </summary>
    public enum BackupDataKinds
    {
        FileMaintenance,
        ClusterMaintenance,
        File,
        Termination = 255,

        // Kinds read by the T1000 backup (ESC d / ESC e), in the order it reads them.
        ProductionData = 0,
        MachineSetting = 1,
        PrintFont = 2,

        // Kinds read by the extended T1000 backup (ESC k / ESC l), in the order it reads them.
        DeviceSettings = 0,
        CTBParameters = 1,
        MarkerData = 2,
    }
}
