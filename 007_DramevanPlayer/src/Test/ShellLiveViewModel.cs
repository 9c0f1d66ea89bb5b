/*
 * Test shell view model exported as IShell. Once its view is attached, it looks up the view's
 * LivePlayer. Its actions then either start playback through the LiveSource.ashx handler on the
 * host that served the application, with a fixed source parameter, download a fixed file, or stop.
 * Every action needs OnViewAttached to have run first.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

using DramevanPlayer.Feed.Live;

namespace DramevanPlayer.Test
{
	[Export(typeof(IShell))]
	public class ShellLiveViewModel : Conductor<Screen>, IShell
	{
		protected LivePlayer	_player			= null;

		[ImportingConstructorAttribute]
		public ShellLiveViewModel()
			: base()
		{
			
		}

		protected override void OnViewAttached(object view, object context)
		{
			var uc		= (UserControl)view;
			// The view must contain an element named "LivePlayer".
			_player		= (LivePlayer)uc.FindName("LivePlayer");
			 
			base.OnViewAttached(view, context);
		}

		public void Live()
		{
			// The host name comes from the application's own source URI, so requests go back to
			// the serving host.
			String host = Application.Current.Host.Source.Host;
			var source = string.Format("http://{0}/dramevan/feed/LiveSource.ashx?source=rtsp://192.168.119.42/axis-media/media.amp", host);
			_player.Start(source);
		}

		public void File()
		{
			String host = Application.Current.Host.Source.Host;
			var source = string.Format("http://{0}/dramevan/feed/LiveSource.ashx?source=file://C:/a/ff.mp4", host);
			_player.Start(source);
		}

		public void Dvd()
		{
			String host = Application.Current.Host.Source.Host;
			var source = string.Format("http://{0}/dramevan/feed/LiveSource.ashx?source=file://E:/VIDEO_TS/VTS_01_1.VOB", host);
			_player.Start(source);
		}

		public void Download()
		{
			// Plays a file URI directly through the MediaElement rather than through the live
			// stream source.
			_player.Download("http://192.168.119.38/dramevan/Fantastic%20Four%20-%20Rise%20of%20the%20Silver%20Surfer%20-%20Trailer.mp4");
		}

		public void Stop()
		{
			// Closes the player's stream source.
			_player.Stop();
		}
	}
}
