namespace Ralsalor.Business.Model.Connection {
    /// <summary>
    /// Data connection type
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Numeric values are explicit, so reordering members does not change stored values.
        /// </summary>
        None = 0,
        Sqlite = 1,
        Cloud = 2,
        InMemory = 3,
        // The name Ralsalor.NavigatorPane gives the online (cloud) connection.
        OnlineDevice = Cloud,
    }
}
