// Stand-in for System.Windows.Interactivity, written from its callers (part 012's TriggerAction
// subclasses): actions, the trigger that invokes them, and the event trigger.
using System.Reflection;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : AttachableObject
    {
        internal TriggerAction(Type associatedType) : base(associatedType)
        {
        }

        /// <summary>
        /// This stub always calls Invoke. The library's TriggerAction has an IsEnabled property and
        /// skips Invoke when it is false; this stub has no such property.
        /// </summary>
        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// Holds actions, attaches them to the trigger's object and invokes them in order.
    /// </summary>
    public abstract class TriggerBase : AttachableObject
    {
        internal TriggerBase(Type associatedType) : base(associatedType)
        {
            Actions = new TriggerActionCollection();
        }

        public TriggerActionCollection Actions { get; }

        /// <summary>
        /// Runs every action without raising a PreviewInvoke event first. In the library, a
        /// PreviewInvoke handler can cancel the invocation; here nothing can.
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Actions.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            Actions.Detach();
            base.OnDetaching();
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// Invokes its actions with the event args whenever the named event of the source (the
    /// SourceObject, else the associated object) is raised.
    /// </summary>
    [Markup.ContentProperty("Actions")]
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>
        /// Only SourceObject chooses the source here. The library's EventTriggerBase also has a
        /// SourceName that finds an element by name, which this stub lacks.
        /// </summary>
        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            "SourceObject", typeof(object), typeof(EventTrigger), new PropertyMetadata(OnSourceObjectChanged));

        private object _source;
        private EventInfo _event;
        private Delegate _handler;

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; set; } = "Loaded";

        public object SourceObject
        {
            get => GetValue(SourceObjectProperty);
            set => SetValue(SourceObjectProperty, value);
        }

        protected virtual string GetEventName()
        {
            return EventName;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe(SourceObject ?? AssociatedObject);
        }

        protected override void OnDetaching()
        {
            Unsubscribe();
            base.OnDetaching();
        }

        private static void OnSourceObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (EventTrigger)d;
            if (((IAttachedObject)trigger).AssociatedObject == null)
            {
                return;
            }

            trigger.Unsubscribe();
            trigger.Subscribe(e.NewValue ?? ((IAttachedObject)trigger).AssociatedObject);
        }

        private void Subscribe(object source)
        {
            if (source == null)
            {
                return;
            }

            var eventName = GetEventName();
            var eventInfo = source.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException("Event '" + eventName + "' not found on " + source.GetType().Name + ".");
            }

            var handlerMethod = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handlerMethod);
            eventInfo.AddEventHandler(source, _handler);
            _source = source;
            _event = eventInfo;
        }

        private void Unsubscribe()
        {
            if (_source != null)
            {
                _event.RemoveEventHandler(_source, _handler);
            }

            _source = null;
            _event = null;
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }
}
