/*
 * Sets up MEF composition for a Caliburn.Micro application whose root view model is an IShell.
 * Configure builds one container from the assemblies in AssemblySource and registers shared
 * instances in a single batch. GetInstance, GetAllInstances and BuildUp all resolve through that
 * container, so they depend on Configure having run first. On exit the live service agent is
 * disconnected. Unhandled exceptions are shown in an error dialog when no debugger is attached,
 * and in either case they are reported to the hosting page.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition;
using System.Windows;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using DirectoryLib.Model;
using DramevanPlayer.Helpers;
using DramevanPlayer.Model;

namespace DramevanPlayer
{
	public class AppBootStrapper : Bootstrapper<IShell>
	{
		private CompositionContainer _container;

		public AppBootStrapper() : base(true) { }

		void Application_eUnhandledException( Exception exception )
		{
		}

		void Application_eIgnoredException( Exception exception )
		{
		}

		protected override void Configure()
		{
			if (Execute.InDesignMode)
				return;

			// Each assembly registered with AssemblySource becomes its own catalog inside the
			// aggregate.
			_container = CompositionHost.Initialize(new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>()));

			var batch				= new CompositionBatch();
			var eventAggregator		= new EventAggregator();
			// The same tracer instance goes to the video sync manager and is also exported as
			// IDiagnosticsTracer, so ReportErrorToDOM resolves the very object the sync manager
			// was given.
			var tracer				= new DiagnosticsTracer();

			batch.AddExportedValue<IEventAggregator>(eventAggregator);
			batch.AddExportedValue<Services.IDramevanService>(new Services.DramevanService( App.SilverlightRootURI ));
			batch.AddExportedValue<Services.ILiveServiceAgent>(new Services.LiveServiceAgent(eventAggregator));
			// The two spans are one second and five seconds.
			batch.AddExportedValue<Feed.IVideoSyncManager>(new Feed.VideoSyncManager(new TimeSpan(0, 0, 0, 1, 0), new TimeSpan(0, 0, 0, 5), false, tracer, eventAggregator));
			batch.AddExportedValue<Feed.Sync.ILive>(new Feed.Sync.Live(new TimeSpan(0, 0, 0, 1, 0), true));
			batch.AddExportedValue<Model.IEventLibrary>(new Model.EventLibrary());
			batch.AddExportedValue<Helpers.IDiagnosticsTracer>(tracer);
			// Exporting the container itself lets composed parts import it.
			batch.AddExportedValue<CompositionContainer>(_container);

			_container.Compose(batch);
		}

		protected override void OnStartup(object sender, StartupEventArgs e)
		{
			base.OnStartup(sender, e);
		}

		protected override void OnExit(object sender, EventArgs e)
		{
			var liveServiceAgent = _container.GetExportedValue<Services.ILiveServiceAgent>();
			liveServiceAgent.Disconnect();

			base.OnExit(sender, e);
		}

		protected override void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
		{
			if( !Debugger.IsAttached )
			{
				Deployment.Current.Dispatcher.BeginInvoke( () =>
					{
						Utilities.Globals.WindowManager.ShowDialog( 
							new ViewModels.ErrorDialogViewModel( Dramevan.Shared.AppResources.DebriefView_ErrorOccurredMessage, e.ExceptionObject ) );
					}
				);
			}

			Deployment.Current.Dispatcher.BeginInvoke(() =>
				{
					this.ReportErrorToDOM( e );
				}
			);

			// Handled is set before the base call runs.
			e.Handled = true;
			base.OnUnhandledException(sender, e);
		}

		private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
		{
			try
			{
				var errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
				// Makes the text fit inside the double-quoted JavaScript literal built below.
				// Backslashes are doubled, double quotes become single quotes, and each CRLF
				// becomes the three characters \\n. For example, a\b "x" becomes a\\b 'x'. A lone
				// LF is left unchanged.
				errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\\\n");

				App.LogToServer(e.ExceptionObject);

				// Resolved through GetInstance, which throws when no export exists; that throw
				// lands in the empty catch below, as does any failure of LogToServer or Eval.
				IDiagnosticsTracer tracer = (IDiagnosticsTracer)GetInstance(typeof(IDiagnosticsTracer), null);

				if (tracer != null)
				{
					tracer.PushToClient();
				}

				// Throwing a script Error makes the message appear on the browser side.
				System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"" + errorMsg + "\");");
			}
			catch (Exception) { }
		}

		protected override object GetInstance(Type serviceType, string key)
		{
			string panel = null;

			// Without a "shell" init parameter, the preferred type-name fragment is "ViewerView".
			if(!App.InitParams.TryGetValue("shell", out panel))
				panel	= "ViewerView";
			
			// A non-empty key is used directly as the contract name.
			string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
			var exports		= _container.GetExportedValues<object>(contract);

			String			 name;
			// For example, with shell=X the first export whose full type name contains X is
			// returned. This applies to every service type, not just IShell. With no match the
			// first export is returned, and with no exports an exception is thrown.
			foreach (var export in exports)
			{
				name		= export.GetType().ToString(); 
				if (name.Contains(panel))
					return export;
			}

			if (exports.Count() > 0)
				return exports.First();

			throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
		}

		protected override IEnumerable<object> GetAllInstances(Type serviceType)
		{
			return _container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
		}

		protected override void BuildUp(object instance)
		{
			// Fills the imports of an object that was created outside the container.
			_container.SatisfyImportsOnce(instance);
		}
	}
}
