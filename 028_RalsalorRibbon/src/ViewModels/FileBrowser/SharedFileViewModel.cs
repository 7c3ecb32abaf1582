/*
 * Wraps a shared file's metadata for display, exposing its id, name, owner and owner email, and
 * turns the caller's action into the open command.
 */
using System;
using Norbeza.Cloud.Utilities.Models;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public class SharedFileViewModel : ISharedFileViewModel
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public bool IsReadonly { get; set; }
        public string Owner { get; set; }
        public string OwnerEmail { get; set; }
        public DelegateCommand OpenFileCommand { get; }

        public SharedFileViewModel(SharedFileMetadata metadata, Action openFileAction)
        {
            Id = metadata.Id;
            FileName = metadata.FileName;
            Owner = metadata.Owner;
            OwnerEmail = metadata.OwnerEmail;
            // Only an Access value of exactly 1 marks the file read-only; any other value, for
            // example 2, gives IsReadonly false.
            IsReadonly = metadata.Access == 1;
            OpenFileCommand = new DelegateCommand(openFileAction);
        }
    }
}
