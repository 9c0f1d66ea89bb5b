/*
 * Wizard driver for the steps. NextStep asks StateMachine for the step after the current one,
 * pushes it on backSteps and starts it, and BackStep pops back to the step below. Each start runs
 * the step's Start on the thread pool with its own cancellation token. IsRunning is cleared on the
 * UI thread when the run ends, and until then Next and Back stay disabled. Steps move the wizard
 * on through NextEvent, and they refresh the Next button through IsReadyForNextChanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using NotifyPropertyChangedBase = Zalrevel.Startup.NotifyPropertyChangedBase;

namespace ObbeNor
{
    /// <summary>
    /// Drives the wizard: keeps the current step and a stack of visited steps, runs each step's Start
    /// on a worker thread and moves by Next, Back and Close. A failure shows on the
    /// step where it happened.
    /// </summary>
    class MainViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The step on screen; once NextStep or BackStep has run, it is also the top of backSteps.
        /// </summary>
        private WizardStepWithMessage currentStep;
        /// <summary>
        /// Steps from the first one up to the current one, current on top.
        /// </summary>
        private readonly Stack<WizardStepWithMessage> backSteps = new Stack<WizardStepWithMessage>();
        /// <summary>
        /// Replaced on every StartCurrentStep, so Stop cancels only the latest run.
        /// </summary>
        private CancellationTokenSource cancel = new CancellationTokenSource();
        private bool isRunning;

        public string ApplicationTitle
        {
            get { return AppTools.ProgramName + " - " + Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>True while a step's Start runs.</summary>
        public bool IsRunning
        {
            get { return isRunning; }
            // IsNextEnabled and CanGoBack both read isRunning, so their bindings are refreshed
            // here too.
            private set
            {
                isRunning = value;
                NotifyPropertyChanged(() => IsRunning);
                NotifyPropertyChanged(() => IsNextEnabled);
                NotifyPropertyChanged(() => CanGoBack);
            }
        }

        public WizardStepWithMessage CurrentStep
        {
            get { return currentStep; }
            // Title, IsNextEnabled and CanGoBack are all derived from currentStep, so each is
            // re-raised.
            private set
            {
                currentStep = value;
                NotifyPropertyChanged(() => CurrentStep);
                NotifyPropertyChanged(() => Title);
                NotifyPropertyChanged(() => IsNextEnabled);
                NotifyPropertyChanged(() => CanGoBack);
            }
        }

        public string Title
        {
            get { return currentStep == null ? null : currentStep.Title; }
        }

        public bool IsNextEnabled
        {
            get { return !isRunning && currentStep != null && currentStep.IsReadyForNext; }
        }

        public bool CanGoBack
        {
            // Needs at least two entries so that BackStep can pop the current step and still peek
            // at a previous one. For example, [start page, device step] gives Count 2, so Back
            // works from the device step; on the start page alone Count is 1.
            get { return !isRunning && currentStep != null && currentStep.CanGoBack && backSteps.Count > 1; }
        }

        public ICommand NextCommand
        {
            get { return new DelegateCommand(o => NextStep()); }
        }

        public ICommand BackCommand
        {
            get { return new DelegateCommand(o => BackStep()); }
        }

        public ICommand CloseCommand
        {
            get { return new DelegateCommand(o => Application.Current.MainWindow.Close()); }
        }

        /// <summary>Shows the first step; called once by the window.</summary>
        public void Start()
        {
            NextStep();
        }

        /// <summary>Lets the current step close what it holds; called when the window closes.</summary>
        public void Stop()
        {
            // The running Start's token is canceled before the step's own Stop is called.
            cancel.Cancel();
            if (currentStep != null) currentStep.Stop(StopMethod.Close);
        }

        private void NextStep()
        {
            // Ignores Next while a Start is still running, including a NextEvent raised by the
            // step itself.
            if (isRunning)
            {
                return;
            }
            try
            {
                if (currentStep != null)
                {
                    // The step being left is stopped before GetNextStep examines it.
                    currentStep.Stop(StopMethod.Next);
                }
                var nextStep = StateMachine.GetNextStep(currentStep);
                if (nextStep == null)
                {
                    // The flow ended: start over.
                    backSteps.Clear();
                    // With backSteps emptied, the new start page is the only entry, so Back is
                    // unavailable there.
                    nextStep = StateMachine.GetNextStep(null);
                }
                // Pushed before CurrentStep is set, so that the CanGoBack notification raised by
                // the setter sees the new count.
                backSteps.Push(nextStep);
                CurrentStep = nextStep;
                StartCurrentStep();
            }
            catch (Exception e)
            {
                // A failure in Stop or GetNextStep (such as a step result with no next step) is
                // shown on the old step, because CurrentStep has not changed yet.
                ShowError(e);
            }
        }

        private void BackStep()
        {
            // Checked again here because the command itself is created without a canExecute.
            if (!CanGoBack) return;
            currentStep.Stop(StopMethod.Back);
            // Pop removes the current step, and Peek leaves the previous one on the stack as the
            // new top.
            backSteps.Pop();
            CurrentStep = backSteps.Peek();
            StartCurrentStep();
        }

        private void StartCurrentStep()
        {
            var step = currentStep;
            // Unsubscribing first keeps a step that is revisited through Back from getting its
            // handlers attached twice.
            step.IsReadyForNextChanged -= Step_IsReadyForNextChanged;
            step.NextEvent -= Step_NextEvent;
            // Every run starts not ready. The handler is not attached yet, so nothing is raised to
            // the driver; IsRunning below refreshes IsNextEnabled anyway.
            step.IsReadyForNext = false;
            step.IsReadyForNextChanged += Step_IsReadyForNextChanged;
            step.NextEvent += Step_NextEvent;
            cancel = new CancellationTokenSource();
            CancellationToken token = cancel.Token;
            IsRunning = true;
            // If the token is canceled before the task starts, Start never runs. The continuation
            // runs on the UI context captured here, so IsRunning and ShowError update bindings on
            // the UI thread.
            Task.Run(() => step.Start(token), token).ContinueWith(task =>
            {
                IsRunning = false;
                // A canceled task has no Exception, so cancellation shows nothing; for a fault,
                // the first inner exception is shown.
                if (task.Exception != null) ShowError(task.Exception.InnerException);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ShowError(Exception e)
        {
            Log.Error(e, "Wizard step failed");
            if (currentStep == null) return;
            // Turns on the details panel so that the full exception text added below is visible.
            Globals.UI.ShowAdditionalInformation = true;
            currentStep.SetMessage(MessageEnum.Message, Localization.Translate("Error: {0}", e.Message));
            currentStep.SetMessage(MessageEnum.DetailOnly, e.ToString());
        }

        private void Step_NextEvent(WizardStepWithMessage sender)
        {
            NextStep();
        }

        private void Step_IsReadyForNextChanged(WizardStepWithMessage sender)
        {
            // The step's own flag is read inside the IsNextEnabled getter, so only the
            // notification is needed.
            NotifyPropertyChanged(() => IsNextEnabled);
        }
    }
}
