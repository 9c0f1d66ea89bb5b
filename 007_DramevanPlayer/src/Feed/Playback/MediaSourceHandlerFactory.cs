/*
 * Chooses a format handler from a primary media-type GUID and a subtype GUID. H.264 and MJPEG
 * video each get their own handler, while PCM and IEEE float audio both use AudioPCM. Any other
 * pair, including a known primary type with an unknown subtype, falls through to
 * NotSupportedException.
 */
using System;

using Dramevan.Storage;
using dramevanWorkerManager.Media;

namespace DramevanPlayer.Feed.Playback
{
    public class MediaSourceHandlerFactory : IMediaSourceHandlerFactory
    {
        public IMediaSourceHandler Create(Guid primary, Guid secondary, byte[] privateData)
        {
            if (primary == MediaTypes.guidMediaType_Video)
            {
                if (secondary == MediaTypes.guidMediaSubType_H264)
                {
                    return new Handlers.VideoH264();
                }
                else if (secondary == MediaTypes.guidMediaSubType_VideoMJPEG)
                {
                    // Null or empty private data selects MJPEG's parameterless constructor;
                    // otherwise the bytes are passed in.
                    if (privateData == null || privateData.Length == 0)
                        return new Handlers.MJPEG();
                    else
                        return new Handlers.MJPEG(privateData);
                }
            }
            else if (primary == MediaTypes.guidMediaType_Audio)
            {
                if (
                    (secondary == MediaTypes.guidMediaSubType_PCMAudio) ||
                    (secondary == MediaTypes.guidKSDataFormatSubtypeIeeeFloat)
                    )
                {
                    return new Handlers.AudioPCM(privateData);
                }
            }
            throw new NotSupportedException("The primary format type " + primary.ToString() + " and secondaryformat type "
                                             + secondary.ToString() + "is not supported");
        }
    }
}
