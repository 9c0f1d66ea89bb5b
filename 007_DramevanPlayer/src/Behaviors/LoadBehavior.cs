/*
 * Base for behaviors that act once their element has loaded: attaching subscribes to the element's
 * Loaded event, detaching unsubscribes, and each Loaded event calls a parameterless virtual hook
 * that subclasses override.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace DramevanPlayer.Behaviors
{
    public abstract class LoadBehavior<TFrameworkElement> : Behavior<TFrameworkElement>
        where TFrameworkElement : FrameworkElement
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            OnAssociatedObjectLoaded();
        }

        /// <summary>
        /// Empty by default, so a subclass that does not override it does nothing on load.
        /// </summary>
        protected virtual void OnAssociatedObjectLoaded()
        {
        }
    }
}
