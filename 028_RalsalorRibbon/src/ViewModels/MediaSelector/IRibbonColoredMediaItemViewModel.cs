/*
 * Colored media item with background and foreground color strings, its IMedia, a select command
 * that takes an IMedia, and Initialize, which receives the media.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    public interface IRibbonColoredMediaItemViewModel
    {
        string Color { get; }
        string ForegroundColor { get; }
        IMedia Media { get; }
        DelegateCommand<IMedia> SelectCommand { get; }

        void Initialize(IMedia media);
    }
}
