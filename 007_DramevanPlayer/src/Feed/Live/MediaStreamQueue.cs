/*
 * Per-stream sample buffer that connects a sample producer with sample requests. Enqueue stores a
 * sample, or hands it straight to the feed callback when a request is waiting. Dequeue feeds a
 * stored sample, or marks a request as pending when the buffer is empty. Samples are accepted only
 * between Start and Stop. The counters track totals for diagnostics.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;

namespace DramevanPlayer.Feed.Live
{
	public class MediaStreamQueue
	{
		protected MediaStreamType							_type;
		protected tReportGetSampleCompleted					_fnFeed;
		protected Queue<MediaStreamSample>					_samples		= new Queue<MediaStreamSample>();
		protected tReportBuffering							_fnBuffering;
		protected Int32										_cEnqueued		= 0;
		protected Int32										_cDequeued		= 0;
		protected Boolean									_pending		= false;
		protected Boolean									_started		= false;

		public MediaStreamQueue(MediaStreamType type, tReportGetSampleCompleted feed, tReportBuffering buffering)
		{
			_type			= type;
			_fnFeed			= feed;
			_fnBuffering	= buffering;
		}

		protected void _Feed(MediaStreamSample sample)
		{
			// Counts every fed sample, including those handed straight over by Enqueue without
			// ever being stored.
			_cDequeued++;
			_fnFeed(sample);
		}

		public MediaStreamType Type
		{
			get { return _type; }
		}

		public Int32 Count
		{
			get { return _samples.Count; }
		}

		public Int32 Enqueued
		{
			get { return _cEnqueued; }
		}

		public Int32 Dequeued
		{
			get { return _cDequeued; }
		}

		public Boolean Pending
		{
			get { return _pending; }
		}

		public Boolean Started
		{
			get { return _started; }
		}

		public String Status
		{
			get 
			{
				return "started: " + _started + ", pending: " + _pending;
			}
		}

		public void Start()
		{
			_started = true;
		}

		public void Stop()
		{
			_started = false;
		}

		public Int32 Enqueue(MediaStreamSample sample)
		{
			// Before Start, or after Stop, the sample is dropped, the counter is not advanced, and
			// -1 is returned.
			if (!_started)
				return -1;

			Int32 pos;
			lock (this)
			{
				// The position is the sample's zero-based arrival index; the third accepted sample
				// gets 2.
				pos = _cEnqueued++;

				if (!_pending)
				{
					_samples.Enqueue(sample);
					return pos;
				}

				// At most one request waits at a time; clearing the flag under the lock lets
				// exactly one arriving sample satisfy it.
				_pending = false;
			}

			// The callback runs outside the lock.
			_Feed(sample);
						
			return pos;
		}

		public void Dequeue()
		{
			MediaStreamSample sample = null;

			lock (this)
			{
				if (_samples.Count == 0)
				{
					// The next Enqueue sees this flag and feeds its sample directly.
					_pending = true;
					return;
				}

				sample = _samples.Dequeue();			
			}
							
			_Feed(sample);
		}

		public delegate void tReportBuffering(Double bufferingProgress);
		public delegate void tReportGetSampleCompleted(MediaStreamSample mediaStreamSample);
	}
}
