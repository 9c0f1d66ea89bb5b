/*
 * Carries the list of stream descriptions announced by the storage reader; HttpMediaStreamSource
 * reads only the first entry.
 */
using System;
using System.Collections.Generic;

using Dramevan.Storage;

namespace DramevanPlayer.Feed.Playback
{
    public class StreamDescriptionsEventArgs : EventArgs
    {
        private List<StreamDescription> _descriptions = null;

        public StreamDescriptionsEventArgs(List<StreamDescription> descriptions)
        {
            // The list reference is stored as given, so later changes to that list show through
            // Descriptions.
            _descriptions = descriptions;
        }

        public List<StreamDescription> Descriptions
        {
            get
            {
                return _descriptions;
            }
            set
            {
                _descriptions = value;
            }
        }
    }
}
