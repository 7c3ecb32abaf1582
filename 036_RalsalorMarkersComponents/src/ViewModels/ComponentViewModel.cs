/*
 * Serves as the base view model for marker components and holds the layout geometry, the text
 * model, the settings, the owning marker and the validation results. Position and size properties
 * for display and for editing raise change notifications only when their values actually change.
 * Model assignments go through the virtual SetTextModel hook, so subclasses can replace the
 * incoming model before it is stored. Refresh clears the validation list, and subclasses extend
 * it. The foreground colour comes from the owning marker and is re-announced when the media
 * changes.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Markers.Components.ViewModels {
    public abstract class ComponentViewModel : BindableBase, IComponentViewModel {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The list instance is created once and never replaced, so callers that keep
        /// ValidationInfos see it cleared on each Refresh.
        /// </summary>
        private readonly IList<IValidationInfo> validationInfos;
        private int left;
        private int top;
        private int editLeft;
        private int editTop;
        private int editWidth;
        private int width;
        private int height;
        private int editHeight;
        private int depth;
        private ITextViewModel model;
        private IMarkerViewModel markerViewModel;
        private IComponentSettings settings;
        
        /// <summary>
        /// The name the view uses to choose a template for this component.
        /// </summary>
        public abstract string DataTemplateName { get; }
        public abstract bool IsMetadataSupported { get; }

        protected IEventAggregator EventAggregator {
            get {
                return eventAggregator;
            }
        }

        protected ComponentViewModel(IEventAggregator eventAggregator) {
            this.eventAggregator = eventAggregator;
            validationInfos = new List<IValidationInfo>();
        }

        /// <summary>
        /// Foreground depends on the marker, so a media change only needs to re-announce
        /// ForegroundColor.
        /// </summary>
        public virtual void OnMediaChanged() {
            RaisePropertyChanged(nameof(ForegroundColor));
        }

        /// <summary>
        /// Exposes the mutable list itself, so callers add results directly to it.
        /// </summary>
        public IList<IValidationInfo> ValidationInfos {
            get {
                return this.validationInfos;
            }
        }

        /// <summary>
        /// The single-argument form forwards with refreshParent set to true.
        /// </summary>
        public virtual void Refresh(bool updateRibbon) {
            Refresh(updateRibbon, true);
        }

        /// <summary>
        /// Only clears the validation results; overrides call this and then add their own refresh
        /// steps.
        /// </summary>
        public virtual void Refresh(bool updateRibbon, bool refreshParent) {
            validationInfos.Clear();
        }

        public ITextViewModel Model {
            get {
                return model;
            }
            // Does not raise a change notification, and whatever SetTextModel returns is ignored.
            set {
                SetTextModel(value);
            }
        }

        /// <summary>
        /// Subclasses override this to transform the model before it is stored; it returns the
        /// stored model.
        /// </summary>
        protected virtual ITextViewModel SetTextModel(ITextViewModel value) {
            return model = value;
        }

        public int Left {
            get {
                return left;
            }
            set {
                // Setting the current value again raises no notification, as with each geometry
                // property below.
                if (left == value)
                    return;

                left = value;
                RaisePropertyChanged(nameof(Left));
            }
        }

        public int Top {
            get {
                return top;
            }
            set {
                if (top == value)
                    return;

                top = value;
                RaisePropertyChanged(nameof(Top));
            }
        }

        public int Width {
            get {
                return width;
            }
            set {
                if (width == value)
                    return;

                width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public int Height {
            get {
                return height;
            }
            set {
                if (height == value)
                    return;

                height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        /// <summary>
        /// Depth is notified in the same way as the other layout values.
        /// </summary>
        public int Depth {
            get {
                return depth;
            }
            set {
                if (depth == value)
                    return;

                depth = value;
                RaisePropertyChanged(nameof(Depth));
            }
        }

        /// <summary>
        /// The Edit values are a separate set of position and size values, independent of Left,
        /// Top, Width and Height.
        /// </summary>
        public int EditLeft {
            get {
                return editLeft;
            }
            set {
                if (editLeft == value)
                    return;

                editLeft = value;
                RaisePropertyChanged(nameof(EditLeft));
            }
        }

        public int EditTop {
            get {
                return editTop;
            }
            set {
                if (editTop == value)
                    return;

                editTop = value;
                RaisePropertyChanged(nameof(EditTop));
            }
        }

        public int EditWidth {
            get {
                return editWidth;
            }
            set {
                if (editWidth == value)
                    return;

                editWidth = value;
                RaisePropertyChanged(nameof(EditWidth));
            }
        }

        public int EditHeight {
            get {
                return editHeight;
            }
            set {
                if (editHeight == value)
                    return;

                editHeight = value;
                RaisePropertyChanged(nameof(EditHeight));
            }
        }

        public IMarkerViewModel MarkerViewModel {
            get {
                return markerViewModel;
            }
            // Raises no notification, so ForegroundColor bindings are not told when the marker
            // changes.
            set {
                markerViewModel = value;
            }
        }

        public string ForegroundColor {
            get {
                // Is null while no marker is assigned.
                return MarkerViewModel?.Foreground;
            }
        }

        /// <summary>
        /// Virtual and raises no notification. Subclasses cast it to the settings type they need.
        /// </summary>
        public virtual IComponentSettings Settings {
            get {
                return settings;
            }
            set {
                settings = value;
            }
        }
    }
}
