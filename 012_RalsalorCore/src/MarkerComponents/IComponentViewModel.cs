/*
 * Contract for the view model of one component on a marker. It raises property changes and carries
 * its text model, settings, owning marker and validation infos. It holds a position and size, a
 * separate edit position and size, and a depth. Refresh can also update the ribbon and refresh the
 * parent. OnMediaChanged lets the component react when the marker's media changes.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IComponentViewModel : IDataTemplateNameProvider
    {
        event PropertyChangedEventHandler PropertyChanged;

        IList<IValidationInfo> ValidationInfos { get; }

        void Refresh(bool updateRibbon, bool refreshParent);

        void Refresh(bool updateRibbon);

        ITextViewModel Model { get; set; }

        bool IsMetadataSupported { get; }

        int Left { get; set; }

        int Top { get; set; }

        int Width { get; set; }

        int Height { get; set; }

        int Depth { get; set; }

        int EditLeft { get; set; }

        int EditTop { get; set; }

        int EditWidth { get; set; }

        int EditHeight { get; set; }

        void OnMediaChanged();

        IMarkerViewModel MarkerViewModel { get; set; }

        string ForegroundColor { get; }

        Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings Settings { get; set; }
    }
}
