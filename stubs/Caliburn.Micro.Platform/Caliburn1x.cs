// The Caliburn.Micro 1.x calls the Silverlight program makes, over the served 5.0 core: synchronous
// Publish, TryClose, CanClose(callback) and ChangeActiveItem become the 5.0 asynchronous calls.
using System;
using System.Threading;

namespace Caliburn.Micro
{
    public static class Caliburn1xExtensions
    {
        /// <summary>1.x Publish: handlers run on the UI thread.</summary>
        public static void Publish(this IEventAggregator events, object message)
        {
            events.PublishOnUIThreadAsync(message);
        }

        public static void TryClose(this IClose screen, bool? dialogResult = null)
        {
            screen.TryCloseAsync(dialogResult);
        }

        public static void CanClose(this IGuardClose screen, Action<bool> callback)
        {
            var scheduler = SynchronizationContext.Current != null ? System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext() : System.Threading.Tasks.TaskScheduler.Default;
            screen.CanCloseAsync(CancellationToken.None).ContinueWith(t => callback(!t.IsFaulted && t.Result), scheduler);
        }

        public static void ActivateItem(this IConductor conductor, object item)
        {
            conductor.ActivateItemAsync(item, CancellationToken.None);
        }

        /// <summary>1.x ChangeActiveItem(item, closePrevious): activating an item in a one-item conductor closes the previous one.</summary>
        public static void ChangeActiveItem(this IConductor conductor, object item, bool closePrevious)
        {
            conductor.ActivateItemAsync(item, CancellationToken.None);
        }
    }
}
