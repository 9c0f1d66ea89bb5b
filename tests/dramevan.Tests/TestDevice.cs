/*
 * Implements IDirectoryDevice for the graph tests. Each Begin and End method goes through a shared
 * helper that appends the call's name to Calls, so tests can assert the exact order. Begin either
 * completes at once or queues the completion for Release, depending on Hold at the time of the
 * call. Quality ranges are whatever the test adds, and metadata and private data are null.
 */
using System;
using System.Collections.Generic;
using DirectoryLib;
using DirectoryLib.Model;
using jalderia.concurrency;

// A device of the test's own: it logs each call, completes a Begin call at once (or holds it until
// Release when Hold is set), throws from the Begin calls named in ThrowOnBegin and from the End
// calls named in FailOnEnd.
public class TestDevice : IDirectoryDevice
{
    /// <summary>
    /// An empty IResult; the End methods ignore what they are passed.
    /// </summary>
    private class Result : IResult { }

    /// <summary>
    /// Writes to Calls are locked because completions released from another thread can add entries
    /// concurrently.
    /// </summary>
    public readonly List<string> Calls = new List<string>();
    public readonly HashSet<string> ThrowOnBegin = new HashSet<string>();
    public readonly HashSet<string> FailOnEnd = new HashSet<string>();
    public readonly List<QualityRange> Ranges = new List<QualityRange>();
    public bool Hold;
    private readonly Queue<Action> _pending = new Queue<Action>();

    /// <summary>
    /// The resolution is packed into one 64-bit value with the width in the high 32 bits and the
    /// height in the low 32, so 320 by 240 gives 320·2^32 + 240. Minimum and maximum are equal.
    /// </summary>
    public static QualityRange Range(string name, uint width, uint height)
    {
        var size = new MediaResolution(((ulong)width << 32) | height);
        return new QualityRange { Name = name, Minimum = size, Maximum = size };
    }

    /// <summary>
    /// Completions run first in, first out, on the caller's thread and outside the lock; with
    /// nothing pending, Dequeue throws.
    /// </summary>
    public void Release()
    {
        Action complete;
        lock (_pending) complete = _pending.Dequeue();
        complete();
    }

    /// <summary>
    /// The call is logged before the throw check, so a Begin that throws still appears in Calls.
    /// </summary>
    private void Begin(string name, JalderiaAsyncCallback.tFnOnComplete fnComplete)
    {
        lock (Calls) Calls.Add(name);
        if (ThrowOnBegin.Contains(name))
            throw new InvalidOperationException(name);
        // When not held, the completion runs synchronously inside the Begin call.
        Action complete = () => fnComplete(new Result());
        if (!Hold)
        {
            complete();
            return;
        }
        lock (_pending) _pending.Enqueue(complete);
    }

    private void End(string name)
    {
        // End entries are prefixed with "End", while FailOnEnd is keyed by the bare name, so
        // SelectFormat fails whatever sizes its Begin entry logged.
        lock (Calls) Calls.Add("End" + name);
        if (FailOnEnd.Contains(name))
            throw new InvalidOperationException(name);
    }

    public void _BeginActivate(JalderiaAsyncCallback.tFnOnComplete fnComplete) { Begin("Activate", fnComplete); }
    public void _EndActivate(IResult result) { End("Activate"); }

    public void _BeginSelectFormat(MediaResolution minimum, MediaResolution maximum, JalderiaAsyncCallback.tFnOnComplete fnComplete)
    {
        // The entry records both bounds as width x height, minimum first.
        Begin("SelectFormat " + minimum.Width + "x" + minimum.Height + "-" + maximum.Width + "x" + maximum.Height, fnComplete);
    }
    public void _EndSelectFormat(IResult result) { End("SelectFormat"); }

    /// <summary>
    /// The entry includes the target path, which the recording test matches.
    /// </summary>
    public void _BeginStartRecording(string pathAndFile, JalderiaAsyncCallback.tFnOnComplete fnComplete) { Begin("StartRecording " + pathAndFile, fnComplete); }
    public void _EndStartRecording(IResult result) { End("StartRecording"); }

    public void _BeginStopRecording(JalderiaAsyncCallback.tFnOnComplete fnComplete) { Begin("StopRecording", fnComplete); }
    public void _EndStopRecording(IResult result) { End("StopRecording"); }

    public void _BeginDeactivate(JalderiaAsyncCallback.tFnOnComplete fnComplete) { Begin("Deactivate", fnComplete); }
    public void _EndDeactivate(IResult result) { End("Deactivate"); }

    public List<QualityRange> GetQualityRanges() { return Ranges; }
    public DeviceMediaType MetaData { get { return null; } }
    public byte[] PrivateData { get { return null; } }
}
