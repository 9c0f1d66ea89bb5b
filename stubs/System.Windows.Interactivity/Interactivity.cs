// Stand-in for System.Windows.Interactivity: behaviors and trigger actions attached to an element, and
// the Interaction.Behaviors / Interaction.Triggers attached collections XAML fills.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class Behavior : Freezable, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }
        /// <summary>
        /// Attaching to a second element while already attached just replaces AssociatedObject in
        /// this stub, whereas the library's Behavior throws InvalidOperationException.
        /// </summary>
        public void Attach(DependencyObject dependencyObject) { AssociatedObject = dependencyObject; OnAttachedCore(); }
        public void Detach() { OnDetachingCore(); AssociatedObject = null; }
        internal abstract void OnAttachedCore();
        internal abstract void OnDetachingCore();
        protected override Freezable CreateInstanceCore() { return (Freezable)Activator.CreateInstance(GetType()); }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        internal override void OnAttachedCore() { OnAttached(); }
        internal override void OnDetachingCore() { OnDetaching(); }
    }

    public abstract class TriggerAction : Freezable, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }
        public void Attach(DependencyObject dependencyObject) { AssociatedObject = dependencyObject; OnAttached(); }
        public void Detach() { OnDetaching(); AssociatedObject = null; }
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected abstract void Invoke(object parameter);
        /// <summary>
        /// Invoke runs every time, because this stub has no IsEnabled, unlike the library's
        /// TriggerAction, which skips Invoke while IsEnabled is false.
        /// </summary>
        public void CallInvoke(object parameter) { Invoke(parameter); }
        protected override Freezable CreateInstanceCore() { return (Freezable)Activator.CreateInstance(GetType()); }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>An action on a target element: TargetName when set, else the element it is attached to.</summary>
    public abstract class TargetedTriggerAction<T> : TriggerAction<DependencyObject> where T : class
    {
        public string TargetName { get; set; }
        public T Target => (TargetName != null ? (base.AssociatedObject as FrameworkElement)?.FindName(TargetName) : base.AssociatedObject) as T;
    }

    public class AttachedCollection<T> : ObservableCollection<T> where T : IAttachedObject
    {
        internal DependencyObject Owner;
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (Owner == null) return;
            if (e.NewItems != null) foreach (T item in e.NewItems) item.Attach(Owner);
            // Clear raises Reset with no OldItems, so cleared items stay attached here, unlike the
            // library's attached collection, which detaches them.
            if (e.OldItems != null) foreach (T item in e.OldItems) item.Detach();
        }
    }

    public class BehaviorCollection : AttachedCollection<Behavior> { }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null) { behaviors = new BehaviorCollection { Owner = obj }; obj.SetValue(BehaviorsProperty, behaviors); }
            return behaviors;
        }
    }
}
