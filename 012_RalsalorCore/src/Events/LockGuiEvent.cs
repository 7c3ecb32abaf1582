/*
 * Defines LockGuiArgs, a lock flag plus a message, and an event carrying it.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class LockGuiArgs
    {
        /// <summary>
        /// The block argument becomes the Lock property.
        /// </summary>
        public LockGuiArgs(bool block, string message)
        {
            Lock = block;
            Message = message;
        }

        public bool Lock { get; }

        public string Message { get; }
    }

    public class LockGuiEvent : CompositePresentationEvent<LockGuiArgs>
    {
    }
}
