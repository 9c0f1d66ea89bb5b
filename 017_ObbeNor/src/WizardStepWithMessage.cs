using System;
using System.Threading;

using NotifyPropertyChangedBase = Zalrevel.Startup.NotifyPropertyChangedBase;

namespace ObbeNor
{
    public enum MessageEnum
    {
        /// <summary>Replaces the step's message.</summary>
        Message,
        /// <summary>Adds a line to the step's details only.</summary>
        DetailOnly
    }

    public delegate void SetMessageDelegate(MessageEnum type, string message);

    /// <summary>
    /// One page of the wizard, with a message and a list of details for the user. The driver runs
    /// Start on the background thread; the step asks to move on through Next or by IsReadyForNext.
    /// </summary>
    abstract class WizardStepWithMessage : NotifyPropertyChangedBase
    {
        private bool isReadyForNext;
        private bool canGoBack;
        private string message;
        private string details = "";

        public event Action<WizardStepWithMessage> IsReadyForNextChanged;
        public event Action<WizardStepWithMessage> NextEvent;

        public abstract string Title { get; }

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

        public bool CanGoBack
        {
            get { return canGoBack; }
            set { canGoBack = value; NotifyPropertyChanged(() => CanGoBack); }
        }

        public string Message
        {
            get { return message; }
        }

        /// <summary>Every message and detail line so far, one a line.</summary>
        public string Details
        {
            get { return details; }
        }

        public void SetMessage(MessageEnum type, string text)
        {
            Log.Info("{0}: {1}", type, text);
            if (type == MessageEnum.Message)
            {
                message = text;
                NotifyPropertyChanged(() => Message);
            }
            details += text + Environment.NewLine;
            NotifyPropertyChanged(() => Details);
        }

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

    public class DelegateCommand : UnifiedTranslation.RelayCommand
    {
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null) : base(execute, canExecute)
        {
        }
    }

    public static class Globals
    {
        public static readonly UISettings UI = new UISettings();
    }

    public class UISettings : NotifyPropertyChangedBase
    {
        private bool showAdditionalInformation;

        /// <summary>Whether the window shows the step's details.</summary>
        public bool ShowAdditionalInformation
        {
            get { return showAdditionalInformation; }
            set { showAdditionalInformation = value; NotifyPropertyChanged(() => ShowAdditionalInformation); }
        }
    }
}
