/*
 * Plain property bag that mirrors MediaStreamDescription, with a parameterless constructor and
 * settable members so that a serializer can fill it. MediaSerializer maps "mParsers" type names of
 * this type to the player assembly. Convert builds the platform MediaStreamDescription from Type
 * and MediaAttributes.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using DramevanPlayer.Feed;
using Dramevan.Storage;
using DramevanPlayer.Feed.Audio;


namespace System.Windows.Media
{
    public class _MediaStreamDescription
    {
        protected IDictionary<MediaStreamAttributeKeys, string> _mediaAttributes;
        protected int _streamId;
        protected MediaStreamType _type;
        protected byte[] _privateData;

        public _MediaStreamDescription() {}

        public IDictionary<MediaStreamAttributeKeys, string> MediaAttributes
        {
            get { return _mediaAttributes; }
            set { _mediaAttributes = value;}
        }

        public int StreamId
        {
            get { return _streamId; }
            set { _streamId = value; }
        }

        public MediaStreamType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public byte[] privateData
        {
            get { return _privateData; }
            set { _privateData = value; }
        }

        /// <summary>
        /// StreamId and privateData are not carried into the result.
        /// </summary>
        public MediaStreamDescription Convert()
        {
            return new MediaStreamDescription(this.Type, this.MediaAttributes);
        }
    }
}
