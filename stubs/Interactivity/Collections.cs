// Stand-in for System.Windows.Interactivity, written from its callers (parts 002, 012): the
// collections that attach their items to the object they belong to.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Items added while the collection is attached are attached to the same object; removed ones
    /// are detached.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> _attached = new List<T>();
        private DependencyObject _associatedObject;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        DependencyObject IAttachedObject.AssociatedObject => _associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, _associatedObject))
            {
                return;
            }

            if (_associatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another object.");
            }

            _associatedObject = dependencyObject;
            foreach (var item in this)
            {
                AttachItem(item);
            }
        }

        public void Detach()
        {
            foreach (var item in _attached.ToArray())
            {
                DetachItem(item);
            }

            _associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in _attached.ToArray())
                {
                    DetachItem(item);
                }

                foreach (var item in this)
                {
                    AttachItem(item);
                }

                return;
            }

            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    DetachItem(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    AttachItem(item);
                }
            }
        }

        private void AttachItem(T item)
        {
            // An item that is already attached is skipped here, so adding the same behaviour or
            // trigger twice leaves it attached once and raises nothing; the library's collection
            // instead throws InvalidOperationException when an item already in it is added again.
            if (_associatedObject == null || _attached.Contains(item))
            {
                return;
            }

            item.Attach(_associatedObject);
            _attached.Add(item);
        }

        private void DetachItem(T item)
        {
            if (_attached.Remove(item))
            {
                item.Detach();
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
    }
}
