// Stand-in for System.Windows.Interactivity, written from its callers (parts 002, 012):
// Behavior<T> with AssociatedObject, OnAttached and OnDetaching.
namespace System.Windows.Interactivity
{
    public abstract class Behavior : AttachableObject
    {
        internal Behavior(Type associatedType) : base(associatedType)
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
