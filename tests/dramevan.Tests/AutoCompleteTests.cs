/*
 * Tests AutoComplete<T> guards. Wait takes a slot from a semaphore and a callback that gets a
 * success flag and the result. Attach hands the pending completion to a second holder, and
 * disposing the holder that owns it reports and frees the slot. A wait that cannot take the slot
 * reports failure when disposed and frees nothing.
 */
using System.Collections.Generic;
using System.Threading;
using dramevan;
using Xunit;

public class AutoCompleteTests
{
    [Fact]
    public void TheAttachedHolderCompletesAfterTheOriginalDetaches()
    {
        var slot = new Semaphore(1, 1);
        var reported = new List<string>();

        var guard = AutoComplete<int>.Wait(slot, (success, result) => reported.Add(success + " " + result));
        // The result set on the original guard is the one the attached holder later reports.
        guard.Result = 7;
        var attached = AutoComplete<int>.Attach(guard);
        // After Detach, disposing the original neither reports nor frees the slot, as the next
        // asserts confirm.
        guard.Detach();
        guard.Dispose();

        Assert.Empty(reported);
        Assert.False(slot.WaitOne(0));

        attached.Dispose();
        // Disposing the attached holder twice still yields a single report.
        attached.Dispose();

        Assert.Equal(new[] { "True 7" }, reported);
        Assert.True(slot.WaitOne(0));
    }

    [Fact]
    public void ATimedOutWaitReportsFailureAndReleasesNoSlot()
    {
        // The semaphore starts with no free slot, so Wait cannot take one.
        var slot = new Semaphore(0, 1);
        var reported = new List<bool>();

        using (var guard = AutoComplete<bool>.Wait(slot, (success, result) => reported.Add(success)))
        {
            guard.Result = true;
        }

        // Failure is reported even though a Result was set.
        Assert.Equal(new[] { false }, reported);
        Assert.False(slot.WaitOne(0));
    }
}
