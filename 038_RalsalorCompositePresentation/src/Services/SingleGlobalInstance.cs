using System;
using System.Threading;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Holds a machine-wide mutex from construction until Dispose, so only one running instance at
    /// a time works on the license file in the common application data folder.
    /// </summary>
    public sealed class SingleGlobalInstance : IDisposable
    {
        private const string MutexName = @"Global\Ralsalor.LicenseFile";

        private readonly Mutex _mutex;
        private readonly bool _hasHandle;

        public SingleGlobalInstance()
        {
            _mutex = new Mutex(false, MutexName);
            try
            {
                _hasHandle = _mutex.WaitOne(Timeout.Infinite);
            }
            catch (AbandonedMutexException)
            {
                // The other instance ended without releasing the mutex; it now belongs to this one.
                _hasHandle = true;
            }
        }

        public void Dispose()
        {
            if (_hasHandle)
            {
                _mutex.ReleaseMutex();
            }

            _mutex.Dispose();
        }
    }
}
