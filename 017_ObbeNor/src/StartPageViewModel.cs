/*
 * The first step, whose Start runs on the wizard's worker thread. Start clears the selection,
 * fills a new list through SimPadViewModel.SimPadDetection, which reports its progress via
 * SetMessage, and then shows a prompt or a not-found hint. StateMachine later calls
 * CreateDeviceStep to build the following step.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace ObbeNor
{
    /// <summary>
    /// The first step: searches the network for SimPads and LinkBoxes and lets the user choose one;
    /// a device another computer uses cannot be chosen.
    /// </summary>
    class StartPageViewModel : WizardStepWithMessage
    {
        /// <summary>
        /// Replaced rather than changed, so the view picks up the new instance through the Devices
        /// notification.
        /// </summary>
        private List<ManikinInfo> devices = new List<ManikinInfo>();
        private ManikinInfo selectedDevice;

        public override string Title
        {
            get { return Localization.Translate("Choose a SimPad or LinkBox"); }
        }

        public List<ManikinInfo> Devices
        {
            get { return devices; }
        }

        public ManikinInfo SelectedDevice
        {
            get { return selectedDevice; }
            set
            {
                selectedDevice = value;
                NotifyPropertyChanged(() => SelectedDevice);
                // A null or unavailable device disables Next.
                IsReadyForNext = value != null && value.Available;
            }
        }

        /// <summary>Without a chosen device, Next searches again.</summary>
        public ICommand SearchCommand
        {
            // With no selection, StateMachine returns a fresh start page; the driver ignores this
            // Next while a search is still running.
            get { return new DelegateCommand(o => { SelectedDevice = null; Next(); }); }
        }

        public override void Start(CancellationToken token)
        {
            // Each run, including one reached by Back, begins with nothing chosen and Next
            // disabled.
            SelectedDevice = null;
            string searching = Localization.Translate("Searching the network for SimPads and LinkBoxes...");
            SetMessage(MessageEnum.Message, searching);
            var found = new List<ManikinInfo>();
            SimPadViewModel.SimPadDetection(ref found, SetMessage);
            devices = found;
            NotifyPropertyChanged(() => Devices);
            if (found.Count > 0)
            {
                SetMessage(MessageEnum.Message, Localization.Translate("Choose a device and press Next."));
            }
            else if (Message == searching)
            {
                // Shown only when detection left the searching text in place; a message set by
                // SimPadDetection itself stays.
                SetMessage(MessageEnum.Message, Localization.Translate("No SimPad or LinkBox was found. Make sure the device is on and connected to this computer's network, and search again."));
            }
        }

        /// <summary>The device step for the chosen device.</summary>
        public SimPadViewModel CreateDeviceStep()
        {
            // CanGoBack lets Back return to this page, whose Start then searches again.
            return new SimPadViewModel(selectedDevice.Device) { CanGoBack = true };
        }
    }
}
