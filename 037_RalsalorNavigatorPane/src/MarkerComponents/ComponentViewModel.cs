/*
 * Abstract base for component view models that hold a text model, a list of validation results, a
 * depth, and two separate sets of integer geometry (layout and edit). Each geometry setter ignores
 * an unchanged value and raises PropertyChanged through BindableBase only on a real change.
 * Subclasses must supply the data template name and may override Refresh, OnMediaChanged and
 * Settings. The base Refresh only empties the validation list. Model, MarkerViewModel and Settings
 * are plain references whose setters raise no notification.
 */
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.MarkerComponents
{
    public abstract class ComponentViewModel : BindableBase, IComponentViewModel, IDataTemplateNameProvider
    {
        /// <summary>
        /// Set once at construction and exposed only to subclasses through EventAggregator; the
        /// base class itself never uses it.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// One list is created in the constructor and never replaced, so Refresh empties the same
        /// instance that callers of ValidationInfos already hold.
        /// </summary>
        private readonly IList<IValidationInfo> validationInfos;
        private TextModel model;
        private int left;
        private int top;
        private int width;
        private int height;
        private int editWidth;
        private int editHeight;
        private int editLeft;
        private int editTop;
        private int depth;
        private IMarkerViewModel markerViewModel;
        private IComponentSettings settings;

        public abstract string DataTemplateName { get;}

        protected IEventAggregator EventAggregator { get { return eventAggregator; } }

        protected ComponentViewModel(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // Model starts as a new TextModel, so it is non-null until a caller assigns null.
            Model = new TextModel();
            this.validationInfos = new List<IValidationInfo>();
        }

        public virtual void OnMediaChanged()
        {
            // nameof yields only the last member name, so this raises PropertyChanged for the name
            // MarkerMedia on this object, although this class declares no property by that name.
            RaisePropertyChanged(nameof(MarkerViewModel.MarkerMedia));
        }

        public IList<IValidationInfo> ValidationInfos => validationInfos;

        /// <summary>
        /// The base version ignores updateRibbon and only clears the validation results.
        /// </summary>
        public virtual void Refresh(bool updateRibbon)
        {
            ValidationInfos.Clear();
        }

        public TextModel Model { get => model; set => model= value; }
        public int Left
        {
            get => left;
            set
            {
                // Equality guard: assigning Left 10 when it is already 10 raises nothing, so two
                // identical assignments notify once. Every other geometry setter below follows the
                // same pattern.
                if (left == value)
                    return;

                left = value;
                RaisePropertyChanged(nameof(Left));
            }
        }

        public int Top
        {
            get => top;
            set
            {
                if (top == value)
                    return;

                top = value;
                RaisePropertyChanged(nameof(Top));
            }
        }

        public int Width
        {
            get => width;
            set
            {
                if (width == value)
                    return;

                width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public int Height
        {
            get => height;
            set
            {
                if (height == value)
                    return;

                height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        public int Depth
        {
            get => depth;
            set
            {
                if (depth == value)
                    return;

                depth = value;
                RaisePropertyChanged(nameof(Depth));
            }
        }

        /// <summary>
        /// The Edit geometry is stored apart from Left, Top, Width and Height; nothing in this
        /// class keeps the two sets in step.
        /// </summary>
        public int EditLeft
        {
            get => editLeft;
            set
            {
                if (editLeft == value)
                    return;

                editLeft = value;
                RaisePropertyChanged(nameof(EditLeft));
            }
        }

        public int EditTop
        {
            get => editTop;
            set
            {
                if (editTop == value)
                    return;

                editTop = value;
                RaisePropertyChanged(nameof(EditTop));
            }
        }

        public int EditWidth
        {
            get => editWidth;
            set
            {
                if (editWidth == value)
                    return;

                editWidth = value;
                RaisePropertyChanged(nameof(EditWidth));
            }
        }

        public int EditHeight
        {
            get => editHeight;
            set
            {
                if (editHeight == value)
                    return;

                editHeight = value;
                RaisePropertyChanged(nameof(EditHeight));
            }
        }

        /// <summary>
        /// Replacing the marker raises no PropertyChanged, so bindings to ForegroundColor are not
        /// refreshed by this assignment.
        /// </summary>
        public IMarkerViewModel MarkerViewModel { get => markerViewModel; set => markerViewModel= value; }
        /// <summary>
        /// The null-conditional access returns null while no marker view model is assigned.
        /// </summary>
        public string ForegroundColor => MarkerViewModel?.Foreground;
        public virtual IComponentSettings Settings { get => settings; set => settings = value;  }
    }
}
