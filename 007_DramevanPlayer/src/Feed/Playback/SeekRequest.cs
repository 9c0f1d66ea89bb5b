/*
 * Pairs a target Uri with a session id. Both are set at construction and can be replaced later
 * through their setters.
 */
using System;

namespace DramevanPlayer.Feed.Playback
{
    public class SeekRequest
    {
        Uri _uri;
        int _sessionId;

        public SeekRequest(Uri uri, int sessionId)
        {
            _uri = uri;
            _sessionId = sessionId;
        }

        public Uri Uri
        {
            get
            {
                return _uri;
            }
            set
            {
                _uri = value;
            }
        }

        public int SessionId
        {
            get
            {
                return _sessionId;
            }
            set
            {
                _sessionId = value;
            }
        }
    }
}
