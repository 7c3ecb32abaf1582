/*
 * Wraps one cloud file's metadata for display: it copies the metadata fields into settable
 * properties and turns the caller's actions into Prism commands for open, share and delete. The
 * first constructor binds all three commands. The second binds only open and leaves share and
 * delete null, so a view bound to those two commands must handle a missing command.
 */
using System;
using Norbeza.Cloud.Utilities.Models;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public class CloudFileViewModel : ICloudFileViewModel
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public int Access { get; set; }
        public string Owner { get; set; }
        public bool IsOwned { get; set; }
        public bool IsShared { get; set; }
        public DateTime Modified { get; set; }
        public DelegateCommand OpenFileCommand { get; }
        public DelegateCommand ShareFileCommand { get; }
        public DelegateCommand DeleteFileCommand { get; }

        public CloudFileViewModel(FileMetadata metadata, Action mainAction, Action shareFileAction, Action deleteFileAction)
        {
            Id = metadata.Id;
            FileName = metadata.FileName;
            Access = metadata.Access;
            Owner = metadata.Owner;
            IsOwned = metadata.IsOwned;
            IsShared = metadata.IsShared;
            Modified = metadata.Modified;
            OpenFileCommand = new DelegateCommand(mainAction);
            ShareFileCommand = new DelegateCommand(shareFileAction);
            DeleteFileCommand = new DelegateCommand(deleteFileAction);
        }

        /// <summary>
        /// Used where sharing and deleting are not offered. It copies the same fields as the full
        /// constructor, so a new metadata field has to be added in both places.
        /// </summary>
        public CloudFileViewModel(FileMetadata metadata, Action mainAction)
        {
            Id = metadata.Id;
            FileName = metadata.FileName;
            Access = metadata.Access;
            Owner = metadata.Owner;
            IsOwned = metadata.IsOwned;
            IsShared = metadata.IsShared;
            Modified = metadata.Modified;
            OpenFileCommand = new DelegateCommand(mainAction);
            ShareFileCommand = null;
            DeleteFileCommand = null;
        }
    }
}
