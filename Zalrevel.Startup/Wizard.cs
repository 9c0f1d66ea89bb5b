using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;

namespace Zalrevel.Startup
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            NotifyPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }

    public class RelayCommand : UnifiedTranslation.RelayCommand
    {
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null) : base(execute, canExecute)
        {
        }
    }

    /// <summary>How the wizard leaves a step: back, on, closed, cancelled, or because the step failed.</summary>
    public enum StopMethod
    {
        Back,
        Next,
        Close,
        Cancel,
        Failed
    }

    /// <summary>
    /// One page of a wizard. The driver runs Start on the background thread and moves on when the
    /// step raises NextEvent, or by itself after Start when ForceNext or ContinueImmediately is set.
    /// </summary>
    public class WizardStep : NotifyPropertyChangedBase
    {
        private bool isReadyForNext;

        public event Action<WizardStep> IsReadyForNextChanged;
        public event Action<WizardStep> NextEvent;

        public string Title { get; set; }
        public bool IsFinal { get; set; }
        public bool IsNextApply { get; set; }
        public bool SkipOnBack { get; set; }
        public bool ForceNext { get; set; }
        public bool ContinueImmediately { get; set; }
        public bool CanGoBack { get; set; } = true;

        public bool IsReadyForNext
        {
            get { return isReadyForNext; }
            set
            {
                isReadyForNext = value;
                NotifyPropertyChanged(() => IsReadyForNext);
                IsReadyForNextChanged?.Invoke(this);
            }
        }

        /// <summary>Asks the wizard to go on to the next step.</summary>
        protected void Next()
        {
            NextEvent?.Invoke(this);
        }

        public virtual void Start(CancellationToken token)
        {
        }

        public virtual void Stop(StopMethod method)
        {
        }
    }

    /// <summary>
    /// Runs queued work one item at a time on one worker thread. Each item's done callback runs on
    /// the synchronization context of the caller that queued it (the window's thread), with whether
    /// the work was canceled and the exception it threw.
    /// </summary>
    public class BackgroundThread : NotifyPropertyChangedBase
    {
        public static readonly BackgroundThread Instance = new BackgroundThread();

        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private CancellationTokenSource cancel = new CancellationTokenSource();
        private int pending;

        private BackgroundThread()
        {
            new Thread(() =>
            {
                foreach (Action work in queue.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true, Name = "BackgroundThread" }.Start();
        }

        /// <summary>True from Enqueue until the work's done callback is called.</summary>
        public bool IsRunning
        {
            get { return pending > 0; }
        }

        public void Enqueue(Action<CancellationToken> work, Action<bool, Exception> done)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            CancellationToken token;
            lock (queue)
                token = cancel.Token;
            Interlocked.Increment(ref pending);
            NotifyPropertyChanged(() => IsRunning);
            queue.Add(() =>
            {
                Exception error = null;
                try
                {
                    token.ThrowIfCancellationRequested();
                    work(token);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    error = e;
                }
                SendOrPostCallback finish = state =>
                {
                    Interlocked.Decrement(ref pending);
                    NotifyPropertyChanged(() => IsRunning);
                    done?.Invoke(token.IsCancellationRequested, error);
                };
                if (context != null)
                    context.Post(finish, null);
                else
                    finish(null);
            });
        }

        /// <summary>Cancels the work that is running or queued; work queued later runs.</summary>
        public void Cancel()
        {
            lock (queue)
            {
                cancel.Cancel();
                cancel = new CancellationTokenSource();
            }
        }
    }
}
