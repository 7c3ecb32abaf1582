/*
 * Runs actions through a dispatcher in four ways: BeginInvoke, Invoke, Invoke after a delay in
 * milliseconds, and InvokeAsync.
 */
using System;

namespace Ralsalor.Core.Registry
{
    public interface IDispatcherWrapper
    {
        void BeginInvoke(Action action);

        void Invoke(Action action);

        void Invoke(Action action, int millisecondDelay);

        void InvokeAsync(Action action);
    }
}
