/*
 * Presents one marker in the navigator pane as a bindable view model. Its size, colours and
 * orientation come from the current media and the marker list's document settings. It keeps the
 * full component list and sorts each component into a front-side or back-side collection as the
 * list changes. It subscribes to scale, media and auto-size events. Refresh recomputes the layout,
 * refreshes frames before grid components, gathers deduplicated validation results and publishes
 * events. Dispose or Unsubscribe must be called to release the event subscriptions taken in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Common.Models;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Registry;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Events;
using Ralsalor.NavigatorPane.Service;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.ViewModels
{
    /// <summary>
    /// Most work is handed to the navigator management service, keyed by the printer id of the
    /// owning marker list, which passes this instance back to the service.
    /// </summary>
    public class MarkerViewModel : BindableBase, IMarkerViewModel, IDisposable
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IValidationService validationService;
        private readonly INavigatorManagementService navigatorManagementService;
        private int orderingNumber;
        private int width;
        private int numberOfCopies;
        private double scale;
        private string background;
        private int height;
        private int previewBorderThickness;
        private int previewRotateAngle;
        private Thickness previewLabelMargin;
        private int mediaHeight;
        private bool continousMedia;
        private SubscriptionToken scaleChangedToken;
        private SubscriptionToken changedMediaToken;
        private SubscriptionToken autoSizeUpdatedToken;
        private MarkerOrientation markerOrientation;
        private IMedia media;
        private bool disposed;
        private readonly IDispatcherWrapper dispatcherWrapper;
        private string foreground;
        private bool doubleSided;
        private bool customTemplate;
        private bool rotatedBackSide;
        private readonly IMarker marker;
        private readonly IMarkerListWithSettings markerListWithSettings;
        private bool isForPrinting;
        /// <summary>
        /// Holds every component; the front and back collections below are derived from it by
        /// OnComponentsCollectionChanged and should not be filled directly.
        /// </summary>
        private readonly ObservableCollection<IComponentViewModel> componentsViewModel;
        private readonly ObservableCollection<IComponentViewModel> frontComponentsViewModel;
        private readonly ObservableCollection<IComponentViewModel> backComponentsViewModel;
        private readonly ObservableCollection<IValidationInfo> validationInfos;
        private bool isAuto;
        private bool hasAssociatedView;
        private readonly DelegateCommand startEdit;
        /// <summary>
        /// Three-level jagged array exposed as CellsMatrix; it is only stored and returned here.
        /// </summary>
        private ICellDimension[][][] cellsMatrix;
        private decimal minSize;

        public IMedia Media
        {
            get => this.media;
            private set => this.media = value;
        }

        /// <summary>
        /// The order of steps matters. The collection handler is attached before any component can
        /// be added, so the side collections never miss an item. markerListWithSettings is assigned
        /// before Scale, because the Scale setter reads PrinterId from it and calls the service.
        /// The number of copies goes through UpdateNumberOfCopies, so construction does not publish
        /// an undo/redo command. ApplyMedia runs last among the state setters because it reads
        /// orientation settings and asks the service to update this instance.
        /// </summary>
        public MarkerViewModel(IMarker marker, IMedia media, IMarkerListWithSettings markerListWithSettings, IEventAggregator eventAggregator, IValidationService validationService,
            INavigatorManagementService navigatorManagementService, IDispatcherWrapper dispatcherWrapper)
        {
            this.eventAggregator = eventAggregator;
            this.validationService = validationService;
            this.navigatorManagementService = navigatorManagementService;
            this.dispatcherWrapper = dispatcherWrapper;
            this.componentsViewModel = new ObservableCollection<IComponentViewModel>();
            this.ComponentsViewModel.CollectionChanged += this.OnComponentsCollectionChanged;
            this.frontComponentsViewModel = new ObservableCollection<IComponentViewModel>();
            this.backComponentsViewModel = new ObservableCollection<IComponentViewModel>();
            this.validationInfos = new ObservableCollection<IValidationInfo>();
            this.markerListWithSettings = markerListWithSettings;
            this.Scale = this.MarkerListWithSettings.Scale / 100.0;
            this.SubscribeEvents();
            this.marker = marker;
            this.OrderingNumber = marker.OrderingNumber;
            this.UpdateNumberOfCopies(marker.NumberOfCopies);
            this.CustomTemplate = this.Marker.MarkerTemplate != null;
            this.ApplyMedia(media);
            this.startEdit = new DelegateCommand(this.StartEditFirstComponent);
        }

        /// <summary>
        /// Looks the event up in the aggregator and subscribes only if it is a PubSubEvent of the
        /// given payload type; otherwise the returned token is null.
        /// </summary>
        private SubscriptionToken Subscribe<TEvent, TEventArgs>(Action<TEventArgs> handler) where TEvent : CompositePresentationEvent<TEventArgs>, new()
        {
            var @event = this.eventAggregator.GetEvent<TEvent>() as PubSubEvent<TEventArgs>;
            return @event?.Subscribe(handler);
        }

        /// <summary>
        /// Removes the subscription from the aggregator and then disposes the token; both steps are
        /// skipped through null-conditionals when the event or token is missing.
        /// </summary>
        private void UnsubscribeEvent<TEvent>(SubscriptionToken token) where TEvent : EventBase, new()
        {
            (this.eventAggregator.GetEvent<TEvent>())?.Unsubscribe(token);
            token?.Dispose();
        }

        private void SubscribeEvents()
        {
            this.scaleChangedToken = this.Subscribe<ScaleChangedEvent, int>(this.OnScaleChanged);
            this.changedMediaToken = this.Subscribe<ChangedMediaEvent, ChangedMediaData>(this.OnMediaChanged);
            this.autoSizeUpdatedToken = this.Subscribe<AutoSizeUpdatedEvent, bool>(this.OnAutoSizeUpdated);
        }

        /// <summary>
        /// Clears the tokens after unsubscribing so later calls do not hold references to released
        /// subscriptions.
        /// </summary>
        public void Unsubscribe()
        {
            this.UnsubscribeEvent<ScaleChangedEvent>(this.scaleChangedToken);
            this.UnsubscribeEvent<ChangedMediaEvent>(this.changedMediaToken);
            this.UnsubscribeEvent<AutoSizeUpdatedEvent>(this.autoSizeUpdatedToken);
            this.autoSizeUpdatedToken = null;
            this.changedMediaToken = null;
            this.scaleChangedToken = null;
        }

        /// <summary>
        /// Keeps FrontComponentsViewModel and BackComponentsViewModel in step with
        /// ComponentsViewModel. Reset clears both side lists, Add and Remove update them item by
        /// item, and Replace and Move actions leave them unchanged.
        /// </summary>
        private void OnComponentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                this.FrontComponentsViewModel.Clear();
                this.BackComponentsViewModel.Clear();
            }

            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                this.AddComponents(args);
            }

            if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                this.RemoveComponents(args);
            }
        }

        /// <summary>
        /// A frame component contributes two geometry view models, one per side, rather than
        /// itself. Any other component goes to the front only when its settings are grid settings
        /// with Area Front. Everything else goes to the back, including components whose settings
        /// are not grid settings or are null. Items that are not component view models are skipped.
        /// </summary>
        private void AddComponents(NotifyCollectionChangedEventArgs args)
        {
            foreach (var newItem in args.NewItems)
            {
                if (newItem is IFrameComponentViewModel frame)
                {
                    this.FrontComponentsViewModel.Add(frame.FrameGeometryFront);
                    this.BackComponentsViewModel.Add(frame.FrameGeometryBack);
                    continue;
                }

                if (!(newItem is IComponentViewModel comp))
                {
                    continue;
                }

                if ((comp.Settings as IGridComponentSettings)?.Area == MarkerArea.Front)
                {
                    this.FrontComponentsViewModel.Add(comp);
                }
                else
                {
                    this.BackComponentsViewModel.Add(comp);
                }
            }
        }

        /// <summary>
        /// A plain component is removed from both sides because its area is not checked here.
        /// ObservableCollection.Remove simply returns false for the side that does not hold it.
        /// </summary>
        private void RemoveComponents(NotifyCollectionChangedEventArgs args)
        {
            foreach (var oldItem in args.OldItems)
            {
                if (oldItem is IFrameComponentViewModel frame)
                {
                    this.FrontComponentsViewModel.Remove(frame.FrameGeometryFront);
                    this.BackComponentsViewModel.Remove(frame.FrameGeometryBack);
                    continue;
                }

                if (!(oldItem is IComponentViewModel comp))
                {
                    continue;
                }

                this.FrontComponentsViewModel.Remove(comp);
                this.BackComponentsViewModel.Remove(comp);
            }
        }

        private void OnAutoSizeUpdated(bool autoSize)
        {
            this.navigatorManagementService.OnAutoSizeUpdated(this.PrinterId, this, this.MarkerListWithSettings);
        }

        /// <summary>
        /// Comes from the service for the current printer and is recalculated on every read.
        /// </summary>
        public int MarkersAmountLimit => this.navigatorManagementService.MaxMarkersCountPrinterLimit(this.PrinterId);

        public Visibility MirrorSideInfoVisibility => this.GetMirrorSideInfoVisibility();

        public Visibility FrontBackSideInfoVisibility => this.GetFrontBackSideInfoVisibility();

        /// <summary>
        /// GetComponentsSettings must contain exactly one frame settings entry, because Single
        /// throws when there are none or several; the same holds for the front/back check below.
        /// </summary>
        private Visibility GetMirrorSideInfoVisibility()
        {
            if (!this.navigatorManagementService.IsMirrorSideInfoVisible(this.PrinterId, this.GetComponentsSettings().OfType<IFrameSettings>().Single()))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        private Visibility GetFrontBackSideInfoVisibility()
        {
            if (!this.navigatorManagementService.IsFrontBackSideInfoVisible(this.PrinterId, this.GetComponentsSettings().OfType<IFrameSettings>().Single()))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Picks the first visible editable grid component in reading order: lowest Top first, then
        /// lowest Left. For example, components at (Top 10, Left 50) and (Top 10, Left 5) give the
        /// second one. When no such component exists, nothing is executed.
        /// </summary>
        private void StartEditFirstComponent()
        {
            this.ComponentsViewModel.OfType<IEditableGridComponentViewModel>().OrderBy(e => e.Top).ThenBy(e => e.Left).Where(e => !e.IsHidden).FirstOrDefault()?.StartEdit.Execute();
        }

        /// <summary>
        /// MediaShape and IsUnderline have no setters of their own, so their change is raised by
        /// hand after the new media is applied. Each component is then told about the media change
        /// before the service recalculates sizes for this marker.
        /// </summary>
        private void OnMediaChanged(ChangedMediaData data)
        {
            this.ApplyMedia(data.Media);
            this.RaisePropertyChanged(nameof(this.MediaShape));
            this.RaisePropertyChanged(nameof(this.IsUnderline));
            foreach (var component in this.ComponentsViewModel)
            {
                component.OnMediaChanged();
            }

            this.navigatorManagementService.OnMediaSizeChanged(this.PrinterId, this);
        }

        /// <summary>
        /// Media is stored even when null, but the rest is skipped then. Orientation is read from
        /// document settings before CalculateHeight, because the height depends on it. The height
        /// is kept in mediaHeight so Refresh can restore it for double-sided frames.
        /// </summary>
        private void ApplyMedia(IMedia media)
        {
            this.Media = media;
            if (media == null)
            {
                return;
            }

            if (media.Color != null)
            {
                this.Background = media.Color.MediaColorCode;
                this.Foreground = media.Color.ForegroundColorCode;
            }

            this.MarkerOrientation = this.MarkerListWithSettings.DocumentSettings.MarkerOrientation;
            this.navigatorManagementService.UpdateMarkerViewModelForMedia(this.PrinterId, this);

            var mediaDimensions = media.MediaDimension;
            if (mediaDimensions == null)
            {
                return;
            }

            var component = this.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault();
            this.mediaHeight = this.CalculateHeight();
            this.Height = this.mediaHeight;
            this.ContinousMedia = mediaDimensions.MediaType.IsContinous;
            // A non-positive media width leaves Width and the frame width at their previous
            // values.
            if (mediaDimensions.MediaWidth <= 0)
            {
                return;
            }

            // Example: a service width of 100 gives Width (int)(100 * 1.2) = 120, and the frame
            // component, if present, gets width 100 * 0.1 = 10.
            var width = this.navigatorManagementService.GetWidth(this.PrinterId, mediaDimensions, this.MarkerOrientation);
            this.Width = (int)(width * 1.2);
            if (component != null)
            {
                component.Width = width * new decimal(0.1);
            }
        }

        /// <summary>
        /// Converts the percentage broadcast by the event into a factor, e.g. 150 becomes 1.5.
        /// </summary>
        private void OnScaleChanged(int scalePercent)
        {
            this.Scale = scalePercent / 100.0;
        }

        public int PreviewBorderThickness
        {
            get => this.previewBorderThickness;
            set
            {
                if (value == this.previewBorderThickness)
                {
                    return;
                }

                this.previewBorderThickness = value;
                this.RaisePropertyChanged(nameof(this.PreviewBorderThickness));
            }
        }

        public int PreviewRotateAngle
        {
            get => this.previewRotateAngle;
            set
            {
                if (value == this.previewRotateAngle)
                {
                    return;
                }

                this.previewRotateAngle = value;
                this.RaisePropertyChanged(nameof(this.PreviewRotateAngle));
            }
        }

        public Thickness PreviewLabelMargin
        {
            get => this.previewLabelMargin;
            set
            {
                if (value.Equals(this.previewLabelMargin))
                {
                    return;
                }

                this.previewLabelMargin = value;
                this.RaisePropertyChanged(nameof(this.PreviewLabelMargin));
            }
        }

        /// <summary>
        /// WPF dash pattern for the separator line, as dash and gap lengths in units of stroke
        /// thickness. Dot gives 1-on 2-off, Dash 2-on 2-off, LongDash 3-on 2-off. Any other
        /// separator yields "0, 0".
        /// </summary>
        public string StrokeDashArray
        {
            get
            {
                switch (this.GetMarkerSeparator())
                {
                    case MarkerSeparator.Dot:
                        return "1, 2";
                    case MarkerSeparator.LongDash:
                        return "3, 2";
                    case MarkerSeparator.Dash:
                        return "2, 2";
                    default:
                        return "0, 0";
                }
            }
        }

        /// <summary>
        /// A Solid half-cut separator is shown as Dash when the media code starts with one of the
        /// four listed prefixes; other separators pass through unchanged. Media and its Code must
        /// be non-null here, because StartsWith is called directly.
        /// </summary>
        private MarkerSeparator GetMarkerSeparator()
        {
            var markerSeparator = this.MarkerListWithSettings.DocumentSettings.HalfCutSettings;
            var mediaCode = this.Media.Code;
            var isSpecialMediaCode = mediaCode.StartsWith("65") || mediaCode.StartsWith("66") || mediaCode.StartsWith("55") || mediaCode.StartsWith("56");
            if (markerSeparator == MarkerSeparator.Solid && isSpecialMediaCode)
            {
                markerSeparator = MarkerSeparator.Dash;
            }

            return markerSeparator;
        }

        public double Scale
        {
            get => this.scale;
            // Besides raising change notification, a new scale makes the service update this view
            // model for the media, so scale-dependent values follow.
            private set
            {
                if (value.Equals(this.scale))
                {
                    return;
                }

                this.scale = value;
                this.RaisePropertyChanged(nameof(this.Scale));
                this.navigatorManagementService.UpdateMarkerViewModelForMedia(this.PrinterId, this);
            }
        }

        public string Foreground
        {
            get => this.foreground;
            set
            {
                if (value == this.foreground)
                {
                    return;
                }

                this.foreground = value;
                this.RaisePropertyChanged(nameof(this.Foreground));
            }
        }

        public string Background
        {
            get => this.background;
            set
            {
                if (value == this.background)
                {
                    return;
                }

                this.background = value;
                this.RaisePropertyChanged(nameof(this.Background));
            }
        }

        public int Height
        {
            get => this.height;
            private set
            {
                if (value == this.height)
                {
                    return;
                }

                this.height = value;
                this.RaisePropertyChanged(nameof(this.Height));
            }
        }

        public int Width
        {
            get => this.width;
            // Set by ApplyMedia to 1.2 times the service width, truncated toward zero.
            set
            {
                if (this.width == value)
                {
                    return;
                }

                this.width = value;
                this.RaisePropertyChanged(nameof(this.Width));
            }
        }

        public bool IsUnderline => this.MarkerListWithSettings.DocumentSettings.UnderLine;

        public bool ContinousMedia
        {
            get => this.continousMedia;
            // Raises change notification on every assignment, even when the value is unchanged.
            private set
            {
                this.continousMedia = value;
                this.RaisePropertyChanged(nameof(this.ContinousMedia));
            }
        }

        public bool DoubleSided
        {
            get => this.doubleSided;
            // Set to true by Refresh when the frame settings are double-sided; nothing in this
            // class sets it back to false.
            private set => this.doubleSided = value;
        }

        /// <summary>
        /// Returns an empty string when no media is applied.
        /// </summary>
        public string MediaShape => this.Media?.MediaDimension.ShapeDescription ?? string.Empty;

        public string OverlayShape => this.GetOverlayShapeDescription();

        public bool IsCenterLine => this.MarkerListWithSettings.DocumentSettings.CenterLine;

        public bool CustomTemplate
        {
            get => this.customTemplate;
            set => this.customTemplate = value;
        }

        public bool RotatedBackSide
        {
            get => this.rotatedBackSide;
            set => this.rotatedBackSide = value;
        }

        /// <summary>
        /// Only overlay media dimensions carry an overlay description; any other dimension type
        /// yields an empty string.
        /// </summary>
        private string GetOverlayShapeDescription()
        {
            var overlayDimensions = this.Media.MediaDimension as IOverlayMediaDimension;
            if (overlayDimensions != null)
            {
                return overlayDimensions.OverlayDescription;
            }

            return string.Empty;
        }

        public int OrderingNumber
        {
            get => this.orderingNumber;
            set
            {
                if (this.orderingNumber == value)
                {
                    return;
                }

                this.orderingNumber = value;
                this.RaisePropertyChanged(nameof(this.OrderingNumber));
            }
        }

        public int NumberOfCopies
        {
            get => this.numberOfCopies;
            // The setter does not store the value. It publishes a ChangeNumberOfCopies undo/redo
            // command carrying the new value. The stored field changes only through
            // UpdateNumberOfCopies, which raises the notification.
            set
            {
                if (this.numberOfCopies == value)
                {
                    return;
                }

                this.eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(new ChangeNumberOfCopies(this, value));
            }
        }

        /// <summary>
        /// Writes the field and raises notification without publishing a command, as used by the
        /// constructor.
        /// </summary>
        public void UpdateNumberOfCopies(int numberOfCopies)
        {
            this.numberOfCopies = numberOfCopies;
            this.RaisePropertyChanged(nameof(this.NumberOfCopies));
        }

        public IMarker Marker => this.marker;

        public int PrinterId => this.MarkerListWithSettings.PrinterId;

        private IMarkerListWithSettings MarkerListWithSettings => this.markerListWithSettings;

        public ISelectableMarkersList SelectableMarkersList => this.MarkerListWithSettings;

        public bool IsReadOnly => this.MarkerListWithSettings.IsReadOnly;

        public bool IsPreviewOnly => this.MarkerListWithSettings.IsPreviewOnly;

        public bool IsEditable => !this.IsReadOnly;

        public bool IsForPrinting
        {
            get => this.isForPrinting;
            set => this.isForPrinting = value;
        }

        public MarkerOrientation MarkerOrientation
        {
            get => this.markerOrientation;
            set
            {
                if (this.markerOrientation == value)
                {
                    return;
                }

                this.markerOrientation = value;
                this.RaisePropertyChanged(nameof(this.MarkerOrientation));
            }
        }

        /// <summary>
        /// Keeps only models that have at least one inline content entry whose first entry has a
        /// non-null text value; components without a model are dropped.
        /// </summary>
        public IList<ITextViewModel> GetComponentsModel()
        {
            return this.ComponentsViewModel.Select(e => e.Model).Where(e => e != null && e.InlineContent.Any() && e.InlineContent[0].TextValue != null).ToList();
        }

        /// <summary>
        /// Returns a new list in component order, so callers can filter it with OfType without
        /// touching the observable collection.
        /// </summary>
        public IList<IComponentSettings> GetComponentsSettings()
        {
            return this.ComponentsViewModel.Select(e => e.Settings).ToList();
        }

        public ObservableCollection<IComponentViewModel> ComponentsViewModel => this.componentsViewModel;

        public ObservableCollection<IComponentViewModel> FrontComponentsViewModel => this.frontComponentsViewModel;

        public ObservableCollection<IComponentViewModel> BackComponentsViewModel => this.backComponentsViewModel;

        public ObservableCollection<IValidationInfo> ValidationInfos => this.validationInfos;

        public bool IsAuto
        {
            get => this.isAuto;
            set => this.isAuto = value;
        }

        /// <summary>
        /// Rounds up after scaling by 1.2; for example, a service height of 50.1 gives
        /// Math.Ceiling(60.12) = 61.
        /// </summary>
        private int CalculateHeight()
        {
            return (int)Math.Ceiling(this.navigatorManagementService.GetHeight(this.PrinterId, this.Media.MediaDimension, this.MarkerOrientation) * 1.2);
        }

        /// <summary>
        /// Passes true for refreshAgainIfRequired, so components may refresh again when they need
        /// to.
        /// </summary>
        public void Refresh(bool updateRibbon)
        {
            this.Refresh(updateRibbon, true);
        }

        /// <summary>
        /// Validation counts are taken before anything changes so they can be compared afterwards.
        /// For a double-sided frame, the height just computed is replaced by mediaHeight from the
        /// last ApplyMedia. Frames are refreshed before grid components. Preview-only lists return
        /// before validation, so they publish neither ValidationInfosChangedEvent nor
        /// MarkerRefreshDoneEvent.
        /// </summary>
        public void Refresh(bool updateRibbon, bool refreshAgainIfRequired)
        {
            this.MarkerOrientation = this.MarkerListWithSettings.DocumentSettings.MarkerOrientation;
            this.Height = this.CalculateHeight();
            var validationInfosPreviewCount = this.ValidationInfos.Count;
            var validationInfosPreviewErrorCount = this.ValidationInfos.Count(e => e.Status != ValidationInfoStatus.Ok);
            if (this.GetComponentsSettings().OfType<IFrameSettings>().SingleOrDefault() is IDoubleSideFrameSettings)
            {
                this.Height = this.mediaHeight;
                this.DoubleSided = true;
            }

            this.ComponentsViewModel.OfType<IFrameComponentViewModel>().ForEach(e => e.Refresh(updateRibbon, refreshAgainIfRequired));
            this.ComponentsViewModel.OfType<IGridComponentViewModel>().ForEach(e => e.Refresh(updateRibbon, refreshAgainIfRequired));
            if (this.IsPreviewOnly)
            {
                return;
            }

            // Component results come first and service results are appended, so deduplication by
            // error type keeps the component's entry when both report the same type.
            var infos = this.ComponentsViewModel.SelectMany(e => e.ValidationInfos).ToList();
            infos.AddRange(this.validationService.Validate(this, this.MarkerListWithSettings.PrinterId, this.Media));
            this.UpdateValidationInfos(infos);
            var validationInfosCount = this.ValidationInfos.Count;
            var validationInfosErrorCount = this.ValidationInfos.Count(e => e.Status != ValidationInfoStatus.Ok);
            // Only the totals and the counts of non-Ok entries are compared. For example, two
            // warnings replaced by two different warnings keeps both counts equal and publishes
            // nothing.
            if (updateRibbon)
            {
                if (validationInfosPreviewCount != validationInfosCount ||
                    validationInfosPreviewErrorCount != validationInfosErrorCount)
                {
                    this.eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
                }
            }

            this.eventAggregator.GetEvent<MarkerRefreshDoneEvent>().Publish(true);
        }

        /// <summary>
        /// Keeps the first entry of each ErrorType group. For example, infos A(type X), B(type Y),
        /// C(type X) leave A and B. When a view is bound, the collection is rebuilt through the
        /// dispatcher, because WPF bindings require changes on the UI thread.
        /// </summary>
        private void UpdateValidationInfos(IList<IValidationInfo> infos)
        {
            IEnumerable<IValidationInfo> FilterValidationInfos()
            {
                return infos.GroupBy(info => info.ErrorType).Select(group => group.First());
            }

            if (this.HasAssociatedView)
            {
                this.dispatcherWrapper.Invoke(() =>
                {
                    this.ValidationInfos.Clear();
                    this.ValidationInfos.AddRange(FilterValidationInfos());
                });
            }
            else
            {
                this.ValidationInfos.Clear();
                this.ValidationInfos.AddRange(FilterValidationInfos());
            }
        }

        public bool HasAssociatedView
        {
            get => this.hasAssociatedView;
            set => this.hasAssociatedView = value;
        }

        public DelegateCommand StartEdit => this.startEdit;

        public ICellDimension[][][] CellsMatrix
        {
            get => this.cellsMatrix;
            set => this.cellsMatrix = value;
        }

        public decimal MinSize
        {
            get => this.minSize;
            set => this.minSize = value;
        }
        /// <summary>
        /// Clearing ComponentsViewModel raises a Reset that already empties the side collections
        /// through OnComponentsCollectionChanged; the explicit clears repeat it. The disposed flag
        /// turns repeated calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                this.ComponentsViewModel.Clear();
                this.FrontComponentsViewModel.Clear();
                this.BackComponentsViewModel.Clear();
                this.Unsubscribe();
            }

            this.disposed = true;
        }
        /// <summary>
        /// Standard dispose pattern; GC.SuppressFinalize tells the runtime no finalizer call is
        /// needed for this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
