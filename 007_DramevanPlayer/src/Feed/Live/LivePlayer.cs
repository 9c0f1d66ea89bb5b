using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;

namespace DramevanPlayer.Feed.Live
{
	/// <summary>
	/// Diagnostics rows shown in the template's DataGrid, keyed by name; rows requested by name
	/// through Get are created on first use.
	/// </summary>
	public class LivePlayer : Control
	{
		protected MediaElement _mediaElement;
		protected DispatcherTimer _timer;
		protected DataGrid _dataGrid;

		protected Observer _properties = new Observer();
		/// <summary>
		/// Streams opened by Start are read through this object; Download bypasses it.
		/// </summary>
		protected HttpMediaStreamSource _source = new HttpMediaStreamSource();

		/// <summary>
		/// Templated control that plays a live stream through an HttpMediaStreamSource into the
		/// template's MediaElement, with optional diagnostics. Start records Source and State, then
		/// opens the source asynchronously. Its completion is moved to the UI thread, where each
		/// queue gets observer rows and the source is attached to the element. MediaOpened then
		/// starts both the source and the element. Discontinuity reports from the source reposition
		/// the element. When the template has a DataGrid, a one-second timer refreshes the computed
		/// rows. OnApplyTemplate must run before Start or Download, because both paths use the
		/// MediaElement.
		/// </summary>
		public LivePlayer()
			: base()
		{
			DefaultStyleKey = typeof(LivePlayer);
		}

		public override void OnApplyTemplate()
		{
			// The template must contain an element named "MediaElement"; every handler below is
			// attached to it.
			_mediaElement = GetTemplateChild("MediaElement") as MediaElement;
			_mediaElement.RequestLog();
			_mediaElement.LogReady += _mediaElement_LogReady;
			_mediaElement.MediaOpened	+= _mediaElement_MediaOpened;
			_mediaElement.MediaEnded	+= _mediaElement_MediaEnded;
			_mediaElement.MediaFailed	+= _mediaElement_MediaFailed;

			_source.eOnDiscontinuity += _eOnDiscontinuity;

			_dataGrid = GetTemplateChild("DataGrid") as DataGrid;
			// Without a DataGrid part, no observer rows or timer are created; Start and the open
			// completion still add plain rows.
			if (_dataGrid != null)
			{
				_properties.Add(new NameValueObserver<String>("MediaElement.CurrentState",			() => _mediaElement.CurrentState.ToString()));
				_properties.Add(new NameValueObserver<String>("MediaElement.Position",				() => _mediaElement.Position.ToString()));
				_properties.Add(new NameValueObserver<String>("MediaElement.Framerate",			() => _mediaElement.RenderedFramesPerSecond.ToString()));
				_properties.Add(new NameValueObserver<String>("MediaElement.NaturalVideoWidth",	() => _mediaElement.NaturalVideoWidth.ToString()));
				_properties.Add(new NameValueObserver<String>("MediaElement.NaturalVideoHeight",	() => _mediaElement.NaturalVideoHeight.ToString()));

				_dataGrid.ItemsSource = _properties;

				_timer = new DispatcherTimer();
				_timer.Interval = new System.TimeSpan(0, 0, 1);
				_timer.Tick += _timer_Tick;
				_timer.Start();
			}

			base.OnApplyTemplate();
		}

		protected void _eOnDiscontinuity(MediaStreamType type, Int64 time)
		{
			// MediaElement members are used from its dispatcher, so the reposition is queued there
			// with the time as argument.
			Dispatcher.BeginInvoke(new Action<Int64>(_uiOnDiscontinuity), time);
		}

		protected void _uiOnDiscontinuity(Int64 time)
		{
			// The time is read as 100-ns ticks; 10,000,000 gives a position of one second.
			var t = new System.TimeSpan(time);
			_mediaElement.Position = t;
		}

		protected void _timer_Tick(object sender, EventArgs e)
		{
			// Only rows flagged as observers raise a Value change here, which makes the grid
			// re-run their delegates; plain rows notify when they are set.
			foreach (NameBase ni in _properties)
			{
				if (ni.Observer)
					ni.Updated("Value");
			}
		}

		protected void _mediaElement_LogReady(object sender, LogReadyRoutedEventArgs e)
		{
		}

		protected void _mediaElement_MediaOpened(object sender, System.Windows.RoutedEventArgs e)
		{
			// The stream source is told to play before the element is.
			_source.Play();
			_mediaElement.Play();
		}

		protected void _mediaElement_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		protected void _mediaElement_MediaFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
		{
		}

		protected void _QueueObserver(MediaStreamQueue msq)
		{
			// Rows are named by stream type, for example "Queue.Video.Count".
			_properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Count",		() => msq.Count.ToString()));
			_properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Enqueued",	() => msq.Enqueued.ToString()));
			_properties.Add(new NameValueObserver<String>("Queue." + msq.Type + ".Dequeued",	() => msq.Dequeued.ToString()));
		}

		protected void _BeginOpen_Complete(IAsyncResult result)
		{
			// Forwards the BeginOpen completion to the UI thread, since _uiSetSource attaches the
			// source to the MediaElement.
			Dispatcher.BeginInvoke(new AsyncCallback(_uiSetSource), result);
		}

		protected void _uiSetSource(IAsyncResult result)
		{
			try
			{
				// Failures of the open surface from EndOpen and go to the catch, which writes them
				// into the State row.
				_source.EndOpen(result);

				foreach (var msq in _source.Queues)
				{
					if (msq != null)
						_QueueObserver(msq);
				}

				// The source is attached only after its queues have observer rows.
				_mediaElement.SetSource(_source);

				_properties.Get<String>("State").Value = "Connected";
			}
			catch (Exception e)
			{
				Dispatcher.BeginInvoke(new Action(() =>
				{
					Exception e2 = Dramevan.Utilities.AsyncException.GetOriginal(e);
					_properties.Get<String>("State").Value = "Failed: " + e2.Message;
				}));
			}

		}

		public void Start(String source)
		{
			_properties.Get<String>("Source").Value  = source;
			_properties.Get<String>("State").Value = "Connection";

			_source.BeginOpen(new Uri(source), new AsyncCallback(_BeginOpen_Complete), null);
		}

		public void Download(String source)
		{
			_properties.Get<String>("Source").Value  = source;
			// The element loads this URI itself; _source is not involved.
			_mediaElement.Source = new Uri(source);
		}

		public void Stop()
		{
			// Only the stream source is closed; the MediaElement is left as is.
			_source.Close();
		}
	}
}
