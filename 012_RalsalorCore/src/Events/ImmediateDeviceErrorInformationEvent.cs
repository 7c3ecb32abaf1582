/*
 * Pub-sub event carrying a device error report: the connector's Guid, a message, an error flag and
 * a persistence flag. Instances are created only through the two static factories. Create leaves
 * IsPersistent false, and CreatePersistent sets it to true through an object initializer. All
 * other values are fixed at construction.
 */
using System;
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class ImmediateDeviceErrorInformationEvent : CompositePresentationEvent<ImmediateDeviceErrorInformationEventArgs>
    {

    }

    public class ImmediateDeviceErrorInformationEventArgs : EventArgs
    {
        /// <summary>
        /// Private, so callers must go through Create or CreatePersistent.
        /// </summary>
        private ImmediateDeviceErrorInformationEventArgs(Guid connectorUniqueId, string errorMessage, bool isError)
        {
            ConnectorUniqueId = connectorUniqueId;
            ErrorMessage = errorMessage;
            IsError = isError;
        }

        public Guid ConnectorUniqueId { get; }

        public string ErrorMessage { get; }

        public bool IsError { get; }

        /// <summary>
        /// The private setter lets only code in this class, here the CreatePersistent initializer,
        /// set it to true.
        /// </summary>
        public bool IsPersistent { get; private set; }

        public static ImmediateDeviceErrorInformationEventArgs Create(Guid connectorUniqueId, string errorMessage, bool isError)
        {
            return new ImmediateDeviceErrorInformationEventArgs(connectorUniqueId, errorMessage, isError);
        }

        public static ImmediateDeviceErrorInformationEventArgs CreatePersistent(Guid connectorUniqueId, string errorMessage, bool isError)
        {
            return new ImmediateDeviceErrorInformationEventArgs(connectorUniqueId, errorMessage, isError)
                   {
                       IsPersistent = true
                   };
        }
    }
}
