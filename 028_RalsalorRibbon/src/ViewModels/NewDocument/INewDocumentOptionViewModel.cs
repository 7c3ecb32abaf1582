/*
 * One way to create a new document: a title, a checked flag, a graphics path, a create command and
 * a priority from NewDocumentOptionPriorities. Initialize receives the media list, and Reset and
 * SetDefaultMarkerSetName are also declared.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Models;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public interface INewDocumentOptionViewModel
    {
        string Title { get; }
        bool IsChecked { get; set; }
        string GraphicsPath { get; }
        DelegateCommand CreateNewDocumentCommand { get; }

        void SetDefaultMarkerSetName();

        void Reset();

        NewDocumentOptionPriorities Priority { get; }

        void Initialize(IList<IMedia> medias);
    }
}
