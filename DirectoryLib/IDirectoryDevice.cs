using System.Collections.Generic;
using DirectoryLib.Model;
using jalderia.concurrency;

namespace DirectoryLib
{
    /// <summary>
    /// A capture device of the directory. Each operation is a Begin call that returns at once and
    /// later calls back with a result, which the callback hands to the matching End call; End throws
    /// if the operation failed.
    /// </summary>
    public interface IDirectoryDevice
    {
        void _BeginActivate(JalderiaAsyncCallback.tFnOnComplete fnComplete);
        void _EndActivate(IResult result);

        /// <summary>
        /// Selects a format whose frame size lies between minimum and maximum.
        /// </summary>
        void _BeginSelectFormat(MediaResolution minimum, MediaResolution maximum, JalderiaAsyncCallback.tFnOnComplete fnComplete);
        void _EndSelectFormat(IResult result);

        void _BeginStartRecording(string pathAndFile, JalderiaAsyncCallback.tFnOnComplete fnComplete);
        void _EndStartRecording(IResult result);

        void _BeginStopRecording(JalderiaAsyncCallback.tFnOnComplete fnComplete);
        void _EndStopRecording(IResult result);

        void _BeginDeactivate(JalderiaAsyncCallback.tFnOnComplete fnComplete);
        void _EndDeactivate(IResult result);

        List<QualityRange> GetQualityRanges();

        /// <summary>
        /// The device's media type (major type, subtype and format), read from PrivateData.
        /// </summary>
        DeviceMediaType MetaData { get; }

        /// <summary>
        /// The device's serialized media type.
        /// </summary>
        byte[] PrivateData { get; }
    }
}
