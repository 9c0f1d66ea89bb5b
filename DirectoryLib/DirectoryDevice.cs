using System.Collections.Generic;
using DirectoryLib.Model;
using jalderia.concurrency;
using jalderia.multimedia.foundation.core;

namespace DirectoryLib
{
    /// <summary>
    /// A device as the directory service lists it: its id, name and kind. What needs the device
    /// itself (its formats, its stream, activation and recording) is supplied by the service that
    /// found it.
    /// </summary>
    public abstract class DirectoryDevice : IDirectoryDevice
    {
        private string _id;
        private string _friendlyName;
        private DirectoryType _type;

        protected DirectoryDevice(string id, string friendlyName, DirectoryType type)
        {
            _id = id;
            _friendlyName = friendlyName;
            _type = type;
        }

        public string Id
        {
            get { return _id; }
        }

        public string FriendlyName
        {
            get { return _friendlyName; }
        }

        public DirectoryType Type
        {
            get { return _type; }
        }

        public abstract byte[] PrivateData { get; }

        /// <summary>
        /// Read from the current PrivateData on each call, so it follows a newly selected format;
        /// null when the device has no private data.
        /// </summary>
        public DeviceMediaType MetaData
        {
            get
            {
                byte[] privateData = PrivateData;
                return privateData == null ? null : new DeviceMediaType(privateData);
            }
        }

        public abstract List<QualityRange> GetQualityRanges();

        /// <summary>
        /// The device's live samples; null when it has none to give.
        /// </summary>
        public abstract IMediaEventStream GetStream();

        public abstract void _BeginActivate(JalderiaAsyncCallback.tFnOnComplete fnComplete);
        public abstract void _EndActivate(IResult result);
        public abstract void _BeginSelectFormat(MediaResolution minimum, MediaResolution maximum, JalderiaAsyncCallback.tFnOnComplete fnComplete);
        public abstract void _EndSelectFormat(IResult result);
        public abstract void _BeginStartRecording(string pathAndFile, JalderiaAsyncCallback.tFnOnComplete fnComplete);
        public abstract void _EndStartRecording(IResult result);
        public abstract void _BeginStopRecording(JalderiaAsyncCallback.tFnOnComplete fnComplete);
        public abstract void _EndStopRecording(IResult result);
        public abstract void _BeginDeactivate(JalderiaAsyncCallback.tFnOnComplete fnComplete);
        public abstract void _EndDeactivate(IResult result);
    }
}
