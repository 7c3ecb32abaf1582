/*
 * Runs actions on the WPF dispatcher that was captured when the wrapper was built. It offers a
 * queued call, a blocking call with an optional pause afterward, and a background-priority async
 * call.
 */
using System;
using System.Threading;
using System.Windows;

using Ralsalor.Core.Registry;

namespace Ralsalor.CompositePresentation.Registry
{
    public class DispatcherWrapper : IDispatcherWrapper
    {
        #region Fields

        /// <summary>
        /// Captured once at construction. It stays null if no Application exists then, and the
        /// null-conditional calls below then do nothing.
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher dispatcher = Application.Current?.Dispatcher;
        #endregion

        #region Public Methods

        public void BeginInvoke(Action action)
        {
            dispatcher?.BeginInvoke(action);
        }

        public void Invoke(Action action)
        {
            Invoke(action, 0);
        }

        /// <summary>
        /// Invokes the given action on dispatcher.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="millisecondDelay">The amount of milliseconds to wait after the execution.</param>
        public void Invoke(Action action, int millisecondDelay)
        {
            // This call has no null check, so it throws NullReferenceException when no dispatcher
            // was captured. It blocks until the action finishes on the UI thread.
            dispatcher.Invoke(action);

            // A delay of 0 or less returns at once. For example, Invoke(action) passes 0, so it
            // never sleeps.
            if (millisecondDelay <= 0) return;
            
            Thread.Sleep(millisecondDelay);
        }

        public void InvokeAsync(Action action)
        {
            // Background priority runs the action only after higher-priority work such as input
            // and rendering.
            dispatcher?.InvokeAsync(action, System.Windows.Threading.DispatcherPriority.Background);
        }
        #endregion
    }
}
