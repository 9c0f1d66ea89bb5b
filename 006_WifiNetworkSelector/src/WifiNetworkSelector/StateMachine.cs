using System;
using System.Collections.Generic;
using Zalrevel.Startup;

namespace WifiNetworkSelector
{
    /// <summary>
    /// The wizard's flow: the hosted network step, its last (its Next closes the window), so after
    /// it the flow ends (null).
    /// </summary>
    internal static class StateMachine
    {
        public static WizardStep GetNextStep(WizardStep current, Stack<WizardStep> back)
        {
            if (current == null)
                return new HostedNetworkViewModel { Title = "Hosted network", IsFinal = true };
            return null;
        }

        public static WizardStep GetError(Exception error, string title, string text)
        {
            return new MessageStep { Title = title, Text = text + Environment.NewLine + Environment.NewLine + error.Message };
        }
    }

    /// <summary>A final step that shows a text.</summary>
    public class MessageStep : WizardStep
    {
        public MessageStep()
        {
            IsFinal = true;
        }

        public string Text { get; set; }
    }
}
