/*
 * Tests three parts of the wizard through the objects it shares: the step flow of StateMachine,
 * the BackgroundThread singleton's cancel and error reports, and the "don't show again" choices
 * stored per message text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using WifiNetworkSelector;
using Xunit;
using Zalrevel.Startup;

public class WizardTests
{
    [Fact]
    public void FlowIsTheHostedNetworkStepItsLast()
    {
        var back = new Stack<WizardStep>();
        // A null current step starts the flow, and the first step is the hosted network step.
        WizardStep step = StateMachine.GetNextStep(null, back);
        Assert.IsType<HostedNetworkViewModel>(step);
        // Its Next closes the window: the step never says it is ready for another.
        Assert.True(step.IsFinal);
        // Asking for a step after the final one gives null.
        Assert.Null(StateMachine.GetNextStep(step, back));

        var error = (MessageStep)StateMachine.GetError(new Exception("lost"), "Exception", "Please restart");
        Assert.True(error.IsFinal);
        Assert.Contains("Please restart", error.Text);
    }

    [Fact]
    public void BackgroundWorkReportsItsErrorAndCancel()
    {
        var done = new BlockingCollection<Tuple<bool, Exception, bool>>();
        // The report also records IsRunning as it is at report time.
        Action<bool, Exception> report = (canceled, error) => done.Add(Tuple.Create(canceled, error, BackgroundThread.Instance.IsRunning));

        // The work blocks until its token is cancelled, so it is still running when Cancel is
        // called.
        BackgroundThread.Instance.Enqueue(token => token.WaitHandle.WaitOne(), report);
        Assert.True(BackgroundThread.Instance.IsRunning);
        BackgroundThread.Instance.Cancel();
        Tuple<bool, Exception, bool> result;
        Assert.True(done.TryTake(out result, 10000));
        Assert.True(result.Item1);

        BackgroundThread.Instance.Enqueue(token => { throw new InvalidOperationException("step failed"); }, report);
        Assert.True(done.TryTake(out result, 10000));
        Assert.False(result.Item1);
        Assert.Equal("step failed", result.Item2.Message);
        // The worker is no longer running by the time it reports the error.
        Assert.False(result.Item3);
    }

    [Fact]
    public void DontShowAgainChoiceIsKeptPerMessage()
    {
        // The whole text, with its '=' and '&', is the key; "Hint: a", a shorter text, has no
        // stored choice and gives null.
        ElteNo.DisableableMessage.SaveChoice("Hint: a=b & c", false);

        Assert.False(ElteNo.DisableableMessage.GetChoice("Hint: a=b & c"));
        Assert.Null(ElteNo.DisableableMessage.GetChoice("Hint: a"));

        ElteNo.DisableableMessage.ClearAllChoices();
        Assert.Null(ElteNo.DisableableMessage.GetChoice("Hint: a=b & c"));
    }
}
