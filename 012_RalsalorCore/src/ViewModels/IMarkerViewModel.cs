/*
 * Disposable view model for one marker. It exposes the media, scale, shape strings, sizes, colours
 * and preview border, rotation and margin used to draw the marker. It also reports read-only,
 * preview-only, editable and printing states, and holds the component view models as a full
 * collection plus front and back collections. GetComponentsModel returns the components as text
 * view models and GetComponentsSettings returns them as settings. Refresh always takes an
 * updateRibbon flag, and an overload adds refreshAgainIfRequired.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Ralsalor.Common.Models;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Core.ViewModels
{
    public interface IMarkerViewModel : IDisposable
    {
        bool HasAssociatedView { get; set; }
        int MarkersAmountLimit { get; }

        /// <summary>
        /// Typed as Visibility so that it binds directly to WPF elements.
        /// </summary>
        Visibility MirrorSideInfoVisibility { get; }

        Visibility FrontBackSideInfoVisibility { get; }

        bool ContinousMedia { get; }

        bool DoubleSided { get; }

        bool IsCenterLine { get; }

        bool IsUnderline { get; }

        bool CustomTemplate { get; set; }

        bool RotatedBackSide { get; set; }

        int OrderingNumber { get; set; }

        /// <summary>
        /// NumberOfCopies can be set directly, and UpdateNumberOfCopies below is a separate method
        /// that takes the same int.
        /// </summary>
        int NumberOfCopies { get; set; }

        int PrinterId { get; }

        void UpdateNumberOfCopies(int numberOfCopies);

        string Background { get; set; }

        string Foreground { get; set; }

        int PreviewBorderThickness { get; set; }

        int PreviewRotateAngle { get; set; }

        Thickness PreviewLabelMargin { get; set; }

        string StrokeDashArray { get; }

        IMedia Media { get; }

        double Scale { get; }

        string MediaShape { get; }

        string OverlayShape { get; }

        int Height { get; }

        int Width { get; set; }

        IMarker Marker { get; }

        ISelectableMarkersList SelectableMarkersList { get; }

        bool IsReadOnly { get; }

        bool IsPreviewOnly { get; }

        bool IsEditable { get; }

        bool IsForPrinting { get; set; }

        MarkerOrientation MarkerOrientation { get; set; }

        IList<ITextViewModel> GetComponentsModel();

        IList<IComponentSettings> GetComponentsSettings();

        ObservableCollection<IValidationInfo> ValidationInfos { get; }

        ObservableCollection<IComponentViewModel> ComponentsViewModel { get; }

        ObservableCollection<IComponentViewModel> FrontComponentsViewModel { get; }

        ObservableCollection<IComponentViewModel> BackComponentsViewModel { get; }

        DelegateCommand StartEdit { get; }

        /// <summary>
        /// A jagged array three levels deep of cell dimensions, settable as a whole.
        /// </summary>
        ICellDimension[][][] CellsMatrix { get; set; }

        decimal MinSize { get; set; }

        bool IsAuto { get; set; }

        void Refresh(bool updateRibbon);

        /// <summary>
        /// This overload adds refreshAgainIfRequired to the updateRibbon flag of the
        /// single-argument Refresh.
        /// </summary>
        void Refresh(bool updateRibbon, bool refreshAgainIfRequired);

        void Unsubscribe();
    }
}
