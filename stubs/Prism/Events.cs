// Stand-in for Prism (Prism.Events), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// Where a subscriber runs: on the publishing thread, on the UI thread (through the
    /// synchronization context the aggregator was made on) or on a thread-pool thread.
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Holds one instance of each event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        // Captured where the aggregator is made (the UI thread of the application).
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _synchronizationContext };
                    _events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Returned by Subscribe; Unsubscribe(token) or Dispose ends the subscription.
    /// </summary>
    public sealed class SubscriptionToken : IDisposable
    {
        private Action<SubscriptionToken> _unsubscribeAction;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction)
        {
            _unsubscribeAction = unsubscribeAction;
        }

        public void Dispose()
        {
            _unsubscribeAction?.Invoke(this);
            _unsubscribeAction = null;
        }
    }

    /// <summary>
    /// Keeps the subscriptions of one event. A subscriber held by a weak reference that has been
    /// collected is dropped at the next Publish.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<IEventSubscription> _subscriptions = new List<IEventSubscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        internal SubscriptionToken InternalSubscribe<TPayload>(Delegate action, Predicate<TPayload> filter, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (threadOption == ThreadOption.UIThread && SynchronizationContext == null)
            {
                throw new InvalidOperationException("To use the UIThread option for subscribing, the EventAggregator must be constructed on the UI thread.");
            }

            var subscription = new EventSubscription<TPayload>(action, filter, threadOption, keepSubscriberReferenceAlive, SynchronizationContext);
            subscription.Token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }

            return subscription.Token;
        }

        internal void InternalPublish(object argument)
        {
            var strategies = new List<Action<object>>();
            lock (_subscriptions)
            {
                for (var i = _subscriptions.Count - 1; i >= 0; i--)
                {
                    var strategy = _subscriptions[i].GetExecutionStrategy();
                    if (strategy == null)
                    {
                        _subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        // Inserting at the front keeps the strategies in subscription order, so
                        // the earliest subscriber runs first. Prism's own event base adds each
                        // strategy while it walks the list from the end, so it calls the latest
                        // subscriber first.
                        strategies.Insert(0, strategy);
                    }
                }
            }

            foreach (var strategy in strategies)
            {
                strategy(argument);
            }
        }

        internal void InternalUnsubscribe(Delegate subscriber)
        {
            lock (_subscriptions)
            {
                var subscription = _subscriptions.Find(s => Equals(s.Action, subscriber));
                if (subscription != null)
                {
                    _subscriptions.Remove(subscription);
                }
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                var subscription = _subscriptions.Find(s => s.Token == token);
                if (subscription != null)
                {
                    _subscriptions.Remove(subscription);
                }
            }
        }
    }

    /// <summary>
    /// Event without payload.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption)
        {
            return InternalSubscribe<object>(action, null, threadOption, false);
        }

        public virtual void Publish()
        {
            InternalPublish(null);
        }
    }

    /// <summary>
    /// Event with a payload. Subscribers are held by a weak reference unless
    /// keepSubscriberReferenceAlive is true; a filter is held the same way and, when it returns
    /// false, the subscriber is skipped.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            return InternalSubscribe(action, filter, threadOption, keepSubscriberReferenceAlive);
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            InternalUnsubscribe(subscriber);
        }
    }

    internal interface IEventSubscription
    {
        SubscriptionToken Token { get; }

        Delegate Action { get; }

        Action<object> GetExecutionStrategy();
    }

    /// <summary>
    /// One subscriber: its action (Action, or Action&lt;TPayload&gt;), optional filter and thread
    /// option.
    /// </summary>
    internal sealed class EventSubscription<TPayload> : IEventSubscription
    {
        private readonly DelegateReference _action;
        private readonly DelegateReference _filter;
        private readonly ThreadOption _threadOption;
        private readonly SynchronizationContext _synchronizationContext;

        public EventSubscription(Delegate action, Predicate<TPayload> filter, ThreadOption threadOption, bool keepReferenceAlive, SynchronizationContext synchronizationContext)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            _action = new DelegateReference(action, keepReferenceAlive);
            _filter = filter == null ? null : new DelegateReference(filter, keepReferenceAlive);
            _threadOption = threadOption;
            _synchronizationContext = synchronizationContext;
        }

        public SubscriptionToken Token { get; set; }

        public Delegate Action => _action.Target;

        /// <summary>
        /// Null when the subscriber (or its filter) has been collected.
        /// </summary>
        public Action<object> GetExecutionStrategy()
        {
            var action = _action.Target;
            var filter = (Predicate<TPayload>)_filter?.Target;
            if (action == null || (_filter != null && filter == null))
            {
                return null;
            }

            return argument =>
            {
                var payload = argument == null ? default : (TPayload)argument;
                if (filter != null && !filter(payload))
                {
                    return;
                }

                switch (_threadOption)
                {
                    case ThreadOption.UIThread:
                        _synchronizationContext.Post(_ => Invoke(action, payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => Invoke(action, payload));
                        break;
                    default:
                        Invoke(action, payload);
                        break;
                }
            };
        }

        private static void Invoke(Delegate action, TPayload payload)
        {
            if (action is Action<TPayload> withPayload)
            {
                withPayload(payload);
            }
            else
            {
                ((Action)action)();
            }
        }
    }

    /// <summary>
    /// A delegate held either strongly or through a weak reference to its target.
    /// </summary>
    internal sealed class DelegateReference
    {
        private readonly Delegate _delegate;
        private readonly WeakReference _weakTarget;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (keepReferenceAlive)
            {
                _delegate = @delegate;
            }
            else
            {
                _weakTarget = new WeakReference(@delegate.Target);
                _method = @delegate.Method;
                _delegateType = @delegate.GetType();
            }
        }

        public Delegate Target
        {
            get
            {
                if (_delegate != null)
                {
                    return _delegate;
                }

                if (_method.IsStatic)
                {
                    return Delegate.CreateDelegate(_delegateType, null, _method);
                }

                var target = _weakTarget.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }
    }
}
