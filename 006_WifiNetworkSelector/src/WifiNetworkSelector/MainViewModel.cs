/*
 * Drives a step-by-step wizard for the WPF view. NextStep asks StateMachine for the following
 * WizardStep. StartStep pushes that step onto the backSteps history and makes it current.
 * StartCurrentStep then runs the step's Start on the shared BackgroundThread and moves forward
 * automatically when the step asks for it. BackStep cancels background work and walks back through
 * the history, skipping steps marked SkipOnBack. The bound properties IsNextEnabled, CanGoBack,
 * NextText and Title are recomputed from the current step and the thread's state, and Start must
 * be called once to hook the thread's events and open the first step.
 */
using Zalrevel.Startup;
using Zalrevel.Wlan;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using VirtualRouter.Wlan;
using WifiNetworkSelector.Properties;
using WlanHost;

namespace WifiNetworkSelector
{
    internal class MainViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Backing field. Assignments that should update the view go through CurrentStep, whose
        /// setter raises the change notifications.
        /// </summary>
        private WizardStep currentStep;
        /// <summary>
        /// History of started steps. After a forward move the top entry is the current step, so
        /// BackStep pops once to reach the previous step.
        /// </summary>
        Stack<WizardStep> backSteps = new Stack<WizardStep>();

        #region Props

        public string ApplicationTitle
        {
            get
            {
                // Builds the title from the assembly name, a dash and the four-part assembly
                // version.
                return Assembly.GetExecutingAssembly().GetName().Name + " - " + Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        #endregion

        #region Workflow

        private void NextStep()
        {
            // Next is refused while a step's Start is still running on the background thread.
            if (BackgroundThread.Instance.IsRunning)
            {
                MessageBox.Show("Cannot go next while a process is running");
                return;
            }

            // Copying a Stack through its constructor reverses the order. The restore in the catch
            // copies it again, which reverses it back, so the history returns to its state from
            // before this call.
            var oldSteps = new Stack<WizardStep>(backSteps);
            try
            {
                if (CurrentStep != null)
                {
                    // The outgoing step is stopped with the Next method before the following step
                    // is chosen.
                    currentStep.Stop(StopMethod.Next);
                }
                var nextStep = StateMachine.GetNextStep(CurrentStep, backSteps);
                // When the state machine gives no next step, the history is dropped and the state
                // machine is asked again with a null current step. Clearing oldSteps as well means
                // a failure after this point restores an empty history.
                if (nextStep == null)
                {
                    backSteps.Clear();
                    oldSteps.Clear();
                    CurrentStep = null;
                    nextStep = StateMachine.GetNextStep(CurrentStep, backSteps);
                }
                StartStep(nextStep);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "MainViewModel.NextStep() failed");

                backSteps = new Stack<WizardStep>(oldSteps);

                var nextStep = StateMachine.GetError(ex, "Exception!", "Exception occurred! Please restart the application. If the error continues contact Zalrevel support.");
                StartStep(nextStep);
            }
        }

        private void StartStep(WizardStep nextStep)
        {
            // Pushing before setting CurrentStep keeps the top of backSteps equal to the current
            // step, which BackStep and CanGoBack rely on.
            backSteps.Push(nextStep);
            CurrentStep = nextStep;
            StartCurrentStep(false);
        }

        private void StartCurrentStep(bool isBackStep)
        {
            // Removing the handlers before adding them leaves exactly one subscription each when
            // the same step is started again after a back move.
            CurrentStep.IsReadyForNextChanged -= CurrentStep_IsReadyForNextChanged;
            CurrentStep.NextEvent -= CurrentStep_NextEvent;
            // Every start clears the ready flag, so Next stays disabled until the step reports
            // that it is ready again.
            CurrentStep.IsReadyForNext = false;
            CurrentStep.IsReadyForNextChanged += CurrentStep_IsReadyForNextChanged;
            CurrentStep.NextEvent += CurrentStep_NextEvent;
            // The completion callback receives whether the run was cancelled and any exception
            // thrown by Start.
            BackgroundThread.Instance.Enqueue(CurrentStep.Start, (canceled, ex) =>
            {
                if (ex != null)
                {
                    Log.Error(ex, "Exception in wizard step");

                    //Something went wrong
                    var nextStep = StateMachine.GetError(ex, "Exception", "Please start the application again. If this problem continues to occur, consider contacting Zalrevel support");
                    StartStep(nextStep);
                }
                if (canceled)
                {
                    MessageBox.Show("Running was canceled.");
                    return;
                }
                // A step reached by going back never advances on its own. Otherwise a ForceNext or
                // ContinueImmediately step would move forward again at once and Back could never
                // land on it.
                if (!isBackStep)
                {
                    if (CurrentStep.ForceNext || CurrentStep.ContinueImmediately)
                    {
                        NextStep();
                    }
                }
            });
        }

        void CurrentStep_NextEvent(WizardStep sender)
        {
            NextStep();
        }

        void CurrentStep_IsReadyForNextChanged(WizardStep sender)
        {
            NotifyPropertyChanged(() => IsNextEnabled);
        }

        private void BackStep()
        {
            BackgroundThread.Instance.Cancel();

            if (backSteps.Count > 1)
            {
                CurrentStep.Stop(StopMethod.Back);
                backSteps.Pop();
                var previousStep = backSteps.Peek();
                // Steps marked SkipOnBack are popped as well, but the bottom entry is never
                // removed. For a history of A, B (SkipOnBack), C, going back from C pops C and B
                // and restarts A.
                while (previousStep.SkipOnBack && backSteps.Count > 1)
                {
                    backSteps.Pop();
                    previousStep = backSteps.Peek();
                }

                CurrentStep = previousStep;
                StartCurrentStep(true);
            }
            else
            {
                // With only one entry left there is nothing to return to, so the view is left with
                // no current step.
                CurrentStep = null;
            }
        }

        #endregion

        #region Public Props

        public BackgroundThread BackgroundThread
        {
            get { return BackgroundThread.Instance; }
        }

        public WizardStep CurrentStep
        {
            get { return currentStep; }
            set
            {
                // Assigning the same step again raises no notifications.
                if (currentStep == value)
                {
                    return;
                }

                currentStep = value;
                // Every property derived from the current step is announced again, because each
                // one reads CurrentStep.
                NotifyPropertyChanged(() => CanGoBack);
                NotifyPropertyChanged(() => IsNextEnabled);
                NotifyPropertyChanged(() => CurrentStep);
                NotifyPropertyChanged(() => NextText);
                NotifyPropertyChanged(() => Title);
            }
        }

        public string Title
        {
            get
            {
                if (currentStep == null)
                {
                    return null;
                }
                return currentStep.Title;
            }
        }

        public string NextText
        {
            get
            {
                // The button reads Close on a final step and Apply when the step sets IsNextApply.
                // It reads Next otherwise, including when there is no step.
                if (CurrentStep != null)
                {
                    if (CurrentStep.IsFinal)
                    {
                        return Resources.Close;
                    }
                    else if (CurrentStep.IsNextApply)
                    {
                        return Resources.Apply;
                    }
                }
                return Resources.Next;
            }
        }

        private bool IsFinal
        {
            get
            {
                if (CurrentStep != null && CurrentStep.IsFinal)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsNextEnabled
        {
            get
            {
                // The order of checks matters. A running background task disables Next even on a
                // final step, while a final step is enabled whether or not it reports ready.
                if (BackgroundThread.Instance.IsRunning)
                {
                    return false;
                }
                if (CurrentStep == null)
                {
                    return false;
                }
                if (CurrentStep.IsFinal)
                {
                    return true;
                }
                return CurrentStep.IsReadyForNext;
            }
        }
        public bool CanGoBack
        {
            get
            {
                if (CurrentStep == null)
                {
                    return false;
                }
                if (CurrentStep.IsFinal)
                {
                    return false;
                }
                if (!CurrentStep.CanGoBack)
                {
                    return false;
                }
                // A single history entry is the current step itself, so at least two entries are
                // needed to go back.
                return backSteps.Count > 1;
            }
        }

        #endregion

        #region Commands

        private void Next()
        {
            // On a final step the Next button closes the main window instead of asking for another
            // step.
            if (IsFinal)
            {
                Close();
                return;
            }
            NextStep();
        }

        private void Back()
        {
            BackStep();
        }

        private void Close()
        {
            if (Application.Current != null)
            {
                Application.Current.MainWindow.Close();
            }
        }

        public ICommand NextCommand
        {
            get
            {
                // Every read of this property builds a new RelayCommand wrapping the private
                // method.
                return new RelayCommand(o => { Next(); });
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return new RelayCommand(o => { Back(); });
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(o => { Close(); });
            }
        }

        public bool Start()
        {
            // Property changes on the background thread make the view re-read Next and Back
            // enablement, since IsNextEnabled depends on IsRunning.
            BackgroundThread.Instance.PropertyChanged += BackgroundThread_PropertyChanged;
            backSteps.Clear();
            CurrentStep = null;
            // Starting from an empty history and a null step lets the state machine supply the
            // first step.
            NextStep();
            return true;
        }


        #endregion

        void BackgroundThread_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(() => IsNextEnabled);
            NotifyPropertyChanged(() => CanGoBack);
        }

    }
}
