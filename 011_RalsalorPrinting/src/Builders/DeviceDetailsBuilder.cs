using System.Collections.Generic;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Builders
{
    /// <summary>
    /// Base Class for Build Device Details
    /// </summary>
    public abstract class DeviceDetailsBuilder<T>
        where T : IPrinterConnector
    {
        /// <summary>
        /// Keyed by string; each builder type supplies its own store of connectors of type T.
        /// </summary>
        protected abstract IDictionary<string, T> Cache { get; set; }

        /// <summary>
        /// Closes and disposes every cached connector and empties the cache; the builder owns the
        /// connectors it created.
        /// </summary>
        protected void ClearAllConnectors()
        {
            foreach (var connector in Cache.Values)
            {
                if (connector.IsConnected)
                {
                    connector.Disconnect();
                }

                connector.Dispose();
            }

            Cache.Clear();
        }
    }
}
