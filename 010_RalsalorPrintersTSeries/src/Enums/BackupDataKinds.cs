namespace Ralsalor.Printers.TSeries.Enums
{
    public enum BackupDataKinds
    {
        FileMaintenance,
        ClusterMaintenance,
        File,
        Termination = 255,
    }
}
