using System;

namespace ObbeNor
{
    /// <summary>
    /// The wizard's flow: the device choice, then the chosen device's step, then the step its button
    /// names (upgrade, Wi-Fi or about). After that step the flow starts over with a new search.
    /// </summary>
    static class StateMachine
    {
        /// <summary>The step after current (the first step when current is null); null when the flow has ended.</summary>
        public static WizardStepWithMessage GetNextStep(WizardStepWithMessage current)
        {
            if (current == null)
            {
                return new StartPageViewModel();
            }
            var startPage = current as StartPageViewModel;
            if (startPage != null)
            {
                return startPage.SelectedDevice == null ? new StartPageViewModel() : (WizardStepWithMessage)startPage.CreateDeviceStep();
            }
            var device = current as SimPadViewModel;
            if (device == null)
            {
                return null;
            }
            switch (device.Result)
            {
                case SimPadViewModel.ResultEnum.Upgrade:
                    return new SimPadUpgradeViewModel(device.SimPadDevice, device.InstallerVersion, device.DeviceVersion, device.UpgradeFile);
                case SimPadViewModel.ResultEnum.WiFi:
                    return new SimPadWifiViewModel(device.SimPadDevice, device.VSCom);
                case SimPadViewModel.ResultEnum.AboutLinkBox:
                    return new SimPadAboutViewModel(device.SimPadDevice, device.VSCom);
                default:
                    throw new NotSupportedException(Localization.Translate("This program has no step for {0}.", device.Result));
            }
        }
    }
}
