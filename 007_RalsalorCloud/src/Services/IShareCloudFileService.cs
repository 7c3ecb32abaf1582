/*
 * Declares sharing a file by id and name, with a callback that takes a modal dialog notification.
 */
using System;
using System.Threading.Tasks;
using Ralsalor.Core.Interaction;

namespace Ralsalor.Cloud.Services
{
    public interface IShareCloudFileService
    {
        Task Share(string id, string name, Action<OpenModalDialogNotification> callback);
    }
}
