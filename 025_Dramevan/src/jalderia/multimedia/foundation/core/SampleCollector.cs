using System;
using System.Runtime.InteropServices;
using System.Security;
using Interop.Core;

namespace jalderia.multimedia.foundation.core
{
    /// <summary>
    /// Collects samples from mMediaSampleGrabber (and probably other sources in the future).
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("8c3fba75-cab3-4f8e-8237-f517a95ed2cd")]
    [SuppressUnmanagedCodeSecurity]
    [ComVisible(false)]
    public interface IMediaSamples
    {
        #region Access ISession
        /// <summary>
        /// Returns the amount of samples that can be pulled.
        /// </summary>
        [PreserveSig]
        uint SampleCount();

        /// <summary>
        /// Gets header information about a sample at sample index cSample.
        /// </summary>
        /// <param name="cSample">The sample's index.</param>
        /// <param name="cbHeader">The header's size in bytes.</param>
        /// <param name="pHeader">The header's address in memory.</param>
        [PreserveSig]
        int GetHeader(uint cSample, out uint cbHeader, out IntPtr pHeader);

        /// <summary>
        /// Retrieves the sample at index cSample.
        /// </summary>
        /// <param name="cSample">the index</param>
        /// <returns>The sample.</returns>
        [PreserveSig]
        int GetSample(uint cSample, out BaseInterface sample);

        /// <summary>
        /// Copies all samples (header info + sample data) to the given buffer.
        /// </summary>
        /// <param name="cSample">Number of samples to skip (0 = don't skip any).</param>
        /// <param name="cbBuffer">The number of bytes in the buffer. Specify 0 to receive the buffer size required by the samples [in BYTES].<br/><b>N.B:</b> This is an in/out parameter.</param>
        /// <param name="pBuffer">The buffer to receive the samples. <br/><just>You can specify <b>Nothing</b> if you just want to find out the minimum buffer size required to store the samples.</just>.</param>
        [PreserveSig]
        unsafe int Copy(uint cSample, ref uint cbBuffer, byte* pBuffer);
        #endregion
    }

    /// <summary>
    /// Holds information about an MF sample.
    /// </summary>
    internal struct tMFSampleHeader
    {
        /// <summary>
        /// Status
        /// </summary>
        public int hrStatus;
        /// <summary>
        /// The associated stream's index.
        /// </summary>
        public uint dwStreamIndex;
        /// <summary>
        /// The associated stream's flags.
        /// </summary>
        public uint dwStreamFlags;
        /// <summary>
        /// TimeStamp
        /// </summary>
        public Int64 llTimestamp;
    }
}
