namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    using Printers.TSeries.Enums;

    /// <summary>
    /// Contains name of an information kind and the pages count it contains
    /// </summary>
    public struct BackupDataKindInfo
    {
        private readonly BackupDataKinds _dataKind;
        private readonly int _pagesCount;

        /// <summary>
        /// Initializes new instance of the <see cref="BackupDataKindInfo"/> structure
        /// </summary>
        /// <param name="dataKind"><see cref="BackupDataKinds"/></param>
        /// <param name="pagesCount">Information pages count</param>
        public BackupDataKindInfo(BackupDataKinds dataKind, int pagesCount)
        {
            _dataKind = dataKind;
            _pagesCount = pagesCount;
        }

        /// <summary>
        /// Gets a kind of information following the backup page
        /// </summary>
        public BackupDataKinds DataKind => _dataKind;

        /// <summary>
        /// Gets a number of pages with information of a kind following the backup page
        /// </summary>
        public int PagesCount => _pagesCount;
    }
}
