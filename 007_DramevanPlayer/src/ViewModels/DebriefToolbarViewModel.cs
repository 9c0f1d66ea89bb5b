/*
 * Backs the debrief toolbar. Toolbar actions (play/pause, volume, layout, save, upload, delete,
 * print, fullscreen) become messages on the shared event aggregator, and the view model mirrors
 * player state from PlayerInstructionMessage and ScxDetectedMessage, which it subscribes to in its
 * constructor. Save, SaveAs, SaveAndUpload and Delete first publish a Pause or Stop instruction.
 * The real request sits in that instruction's Callback, so it is only published when the handler
 * of the instruction invokes the callback. Layout choice is stored and fetched through the
 * service, and a layout change is published on every SelectedLayout assignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

using Caliburn.Micro;

using Dramevan.Shared;

using DramevanPlayer.Messages;
using DramevanPlayer.Model;
using DramevanPlayer.NewDispatch;
using DramevanPlayer.Utilities;
using DramevanPlayer.ViewModels;
using DramevanPlayer.Helpers;
using DramevanPlayer.UnifiedLogSvc;
using DramevanPlayer.Services;
using System.Windows.Browser;
using System.Windows.Threading;

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Exported for MEF, which builds it through the importing constructor.
    /// </summary>
    [Export(typeof(DebriefToolbarViewModel))]
    public class DebriefToolbarViewModel : Screen, IHandle<PlayerInstructionMessage>, IHandle<ScxDetectedMessage>
    {
        IEventAggregator _events;
        IDiagnosticsTracer _tracer = null;
        IDramevanService _service = null;
        /// <summary>
        /// One-shot flag set by TogglePlay so that the next PlayerInstructionMessage handled here
        /// is skipped instead of changing IsPlaying.
        /// </summary>
        bool _supressPlayerInstructionOnce;
        DebriefViewModel _parentModel;

        /// <summary>
        /// Updated from ScxDetectedMessage; when true, SaveAndUpload skips the license prompt.
        /// </summary>
        bool _scxDetected;
        
        /// <summary>
        /// Last volume set through Volume, kept while muted so that unmuting can restore it.
        /// </summary>
        private double _volumeMem;

        double _volume;
        bool _isMuted;
        List<Layout> _layouts;
        bool _isPlaying;
        bool _videoPartsVisible;
        Layout _selectedLayout;
        bool _layoutsAvailable;
        bool _isFullScreen;

        bool _isPrintable;

        [ImportingConstructor]
        public DebriefToolbarViewModel(IEventAggregator events, IDiagnosticsTracer tracer, IDramevanService service, DebriefViewModel parentModel=null)
        {
            _events = events;
            _tracer = tracer;
            _service = service;
            // Subscribing here means the Handle methods can be called as soon as the constructor
            // has run.
            _events.Subscribe(this);

            _parentModel = parentModel;           

            // Keeps IsFullScreen bindings current when fullscreen changes without going through
            // ToggleFullScreen.
            Application.Current.Host.Content.FullScreenChanged += Content_FullScreenChanged;
            // Goes through the setter, so an unmute message and a SetVolumeMessage with 0.5 are
            // published during construction.
            Volume = 0.5;
        }

        public DebriefViewModel ParentModel
        {
            get { return _parentModel; }
        }

        private static Version ParseVersionNumber(System.Reflection.Assembly assembly)
        {
            var name = new System.Reflection.AssemblyName(assembly.FullName);
            return name.Version;
        }
        /// <summary>
        /// If reading the assembly version throws, the exception is logged and only the "Build
        /// Version : " prefix is returned.
        /// </summary>
        public string BuildVersion
        {
            get
            {
                var x = "Build Version : ";

                try
                {
                    var version = ParseVersionNumber(System.Reflection.Assembly.GetExecutingAssembly());
                    x = x + version;
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                }

                return x;
            }
        }

        /// <summary>
        /// Visible only when the application runs without elevated permissions.
        /// </summary>
        public Visibility NotRunningElevated
        {
            get
            {
                if (Application.Current.HasElevatedPermissions)
                    return System.Windows.Visibility.Collapsed;
                    
                return System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Setting a volume always unmutes. For example, while muted, setting 0.3 stores 0.3 in
        /// both fields, publishes IsMuted = false and then Volume = 0.3, and refreshes both
        /// bindings.
        /// </summary>
        public double Volume
        {
            get { return _volume; }
            set
            {
                _volume = _volumeMem = value;
                _isMuted = false;
                _events.Publish(new SetVolumeMutedMessage {IsMuted = false});
                _events.Publish(new SetVolumeMessage { Volume = _volumeMem });
                NotifyOfPropertyChange(() => Volume);
                NotifyOfPropertyChange(() => IsMuted);
            }
        }

        /// <summary>
        /// Muting shows 0 but leaves _volumeMem untouched. With Volume 0.7, muting gives 0 and
        /// unmuting gives 0.7 again. Only SetVolumeMutedMessage is published, never
        /// SetVolumeMessage.
        /// </summary>
        public bool IsMuted
        {
            get { return _isMuted; }
            set
            {
                _isMuted = value;
                if (_isMuted)
                    _volume = 0;
                else
                    _volume = _volumeMem;

                _events.Publish(new SetVolumeMutedMessage { IsMuted = _isMuted });
                NotifyOfPropertyChange(() => Volume);
                NotifyOfPropertyChange(() => IsMuted);
            }
        }

        public List<Layout> Layouts
        {
            get { return _layouts; }
            set
            {
                _layouts = value;
                NotifyOfPropertyChange(() => Layouts);
            }
        }

        public bool ShowDiagnostics
        {
            get { return App.ShowDiagnostics; }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                _isPlaying = value;
                NotifyOfPropertyChange(() => IsPlaying);
            }
        }

        public bool VideoPartsVisible
        {
            get { return _videoPartsVisible; }
            set 
            { 
                _videoPartsVisible = value;
                NotifyOfPropertyChange(() => VideoPartsVisible);
            }
        }

        /// <summary>
        /// Each assignment, even of the same layout, calls ChangeLayout; a null value is stored but
        /// publishes nothing.
        /// </summary>
        public Layout SelectedLayout
        {
            get { return _selectedLayout; }
            set
            {
                _selectedLayout = value;
                NotifyOfPropertyChange(() => SelectedLayout);
                ChangeLayout(SelectedLayout);
            }
        }

        public bool LayoutsAvailable
        {
            get { return _layoutsAvailable; }
            set
            {
                _layoutsAvailable = value;
                NotifyOfPropertyChange(() => LayoutsAvailable);
            }
        }

        /// <summary>
        /// Read-only; written by ToggleFullScreen and re-notified on FullScreenChanged.
        /// </summary>
        public bool IsFullScreen
        {
            get { return _isFullScreen; }
        }

        /// <summary>
        /// Requires a license in either case, plus sim-viewer mode or an admin user.
        /// </summary>
        public bool IsSaveEnabled
        {
            get { return (App.IsSimViewer || App.IsUserAdmin) && App.IsLicensed; }
        }

        public bool IsSaveAsEnabled
        {
            get { return App.IsSimViewer && App.IsLicensed; }
        }

        public bool IsSimManUploadEnabled
        {
            get { return App.IsSimManUploadEnabled; }
        }

        private void Content_FullScreenChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => IsFullScreen);
        }

        public bool IsSimViewer
        {
            get
            {
                return App.IsSimViewer;
            }
        }


        public bool EnableDelete
        {
            get { return App.EnableDelete; }
        }
        public bool ShowVersion
        {
            get
            {
                return App.ShowVersion;
            }
        }


        public bool IsPrintable
        {
            get { return _isPrintable; }
            set { _isPrintable = value; NotifyOfPropertyChange(() => IsPrintable); }
        }

        /// <summary>
        /// Keeps only layouts whose CameraAmount equals the argument. LayoutsAvailable becomes true
        /// with two or more matches and is not set back to false here.
        /// </summary>
        public void LoadLayouts(int cameraamount)
        {
            Layouts = ViewerLayouts.GetAvailableDebriefLayouts().Where(x => x.CameraAmount == cameraamount).ToList();
            if (Layouts.Count > 1) LayoutsAvailable = true;
        }

        public void ChangeLayout(Layout layout)
        {
            if (layout != null)
            {
                _events.Publish(new ChangeViewerLayoutMessage { Layout = layout });
            }
        }

        /// <summary>
        /// Does nothing for zero cameras. Otherwise the stored layout id for the Debrief viewer is
        /// fetched asynchronously and the selection is made in the callback, so Layouts must
        /// already be loaded.
        /// </summary>
        public void AutoSelectLayout(int activecameras)
        {
            if (activecameras == 0) return;
            _service.GetSelectedLayout(result => {
                var layoutId = result.Result;
                Layout layout = null;
                // Match is case-insensitive on the id's string form and limited to layouts with
                // the current camera count.
                if (!string.IsNullOrEmpty(layoutId))
                    layout = Layouts.Where(x => x.CameraAmount == activecameras && x.Id.ToString().ToLowerInvariant() == layoutId.ToLowerInvariant()).FirstOrDefault();

                // The first layout for the camera count is used as a fallback only when nothing is
                // selected yet or the selection was for a different count.
                if (SelectedLayout == null || SelectedLayout.CameraAmount != activecameras)
                {
                    if (layout == null) layout = Layouts.Where(x => x.CameraAmount == activecameras).FirstOrDefault();
                }
                SelectedLayout = layout;
            }, ViewerType.Debrief);
        }

        /// <summary>
        /// Stores the selected layout's Id for the Debrief viewer; nothing is sent when no layout
        /// is selected.
        /// </summary>
        public void SaveSelectedLayout()
        {
            if (SelectedLayout != null)
            {
                _service.PutSelectedLayout(result => {
                    var code = result.ResponseCode;
                }, SelectedLayout.Id, ViewerType.Debrief);
            }
        }

        /// <summary>
        /// The save is published from the Pause instruction's callback, so it follows the pause
        /// rather than racing it. Exceptions thrown while publishing are caught here.
        /// </summary>
        public void Save()
        {
            try
            {
                _events.Publish(new PlayerInstructionMessage
                {
                    Command = PlayerCommand.Pause,
                    Callback = () => _events.Publish(new SaveFileMessage { SaveAs = false , Upload=false })
                });
            }
            catch(Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Same pause-then-save sequence as Save, with SaveAs set and no exception handling.
        /// </summary>
        public void SaveAs()
        {
            _events.Publish(new PlayerInstructionMessage
            {
                Command = PlayerCommand.Pause,
                Callback = () => _events.Publish(new SaveFileMessage { SaveAs = true , Upload = false })
            });
        }

		/// <summary>
		/// An unlicensed sim viewer with no SCX detected gets a license notice, and the upload is
		/// abandoned when the dialog returns OK. In every other case it pauses and then publishes
		/// an upload save.
		/// </summary>
		public void SaveAndUpload()
        {
            if (App.IsSimViewer && !App.IsLicensed && !_scxDetected)
            {
                if (Globals.MessageBox(AppResources.LicenseMissingOnSave, AppResources.LicenseMissingOnSaveTitle, MessageBoxButton.OK) == MessageBoxResult.OK)
                    return;
            }

            _events.Publish(new PlayerInstructionMessage{Command = PlayerCommand.Pause, Callback = () => _events.Publish(new SaveFileMessage{SaveAs = false , Upload = true})});
        }

        /// <summary>
        /// Uses Stop rather than Pause before publishing the delete request from the callback.
        /// </summary>
        public void Delete()
        {
            _events.Publish(new PlayerInstructionMessage { Command = PlayerCommand.Stop, Callback = () => _events.Publish(new DeleteSimulationMessage()) });
        }

        public void Print()
        {
            try
            {
                _events.Publish(new PrintMessage());
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }
        }

        /// <summary>
        /// Flips IsPlaying at once and raises the suppression flag. The instruction published next
        /// also reaches this class's Handle, and the flag makes that call return without touching
        /// IsPlaying.
        /// </summary>
        public void TogglePlay()
        {
            IsPlaying = !IsPlaying;
            _supressPlayerInstructionOnce = true;
            if (IsPlaying) _events.Publish(new PlayerInstructionMessage { Command = PlayerCommand.Play });
            else _events.Publish(new PlayerInstructionMessage { Command = PlayerCommand.Pause });
        }

        /// <summary>
        /// Tries the page's JavaScript fullscreen functions first. Any exception, for instance when
        /// no HTML page is available, falls back to toggling the plugin host's IsFullScreen. The
        /// field is reset to false before either attempt.
        /// </summary>
        public void ToggleFullScreen()
        {
            _isFullScreen = false;
            try
            {
                var js = HtmlPage.Window;
                js.Invoke("toggleHtmlFullscreen", null);
                _isFullScreen = (bool)js.Invoke("getHtmlFullscreen", null);
            }
            catch
            {
                Application.Current.Host.Content.IsFullScreen = !Application.Current.Host.Content.IsFullScreen;
                _isFullScreen = Application.Current.Host.Content.IsFullScreen;
            }

            NotifyOfPropertyChange(() => IsFullScreen);
        }

        /// <summary>
        /// Async adapter that runs the synchronous handler and returns a completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(PlayerInstructionMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        /// <summary>
        /// Seek sets IsPlaying from PauseAfterSeek, and Pause sets it false; other commands leave
        /// it alone. Both updates go through the dispatcher with BeginInvoke, so they apply after
        /// this method returns.
        /// </summary>
        public void Handle(PlayerInstructionMessage message)
        {
            // Consumes the flag from TogglePlay, so exactly one message is ignored whatever its
            // command.
            if (_supressPlayerInstructionOnce) { _supressPlayerInstructionOnce = false; return; }

            if (message.Command == PlayerCommand.Seek)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (message.PauseAfterSeek) IsPlaying = false;
                    else IsPlaying = true;
                });
            }

            if (message.Command == PlayerCommand.Pause)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => 
                {
                    IsPlaying = false;
                });
            }
        }

        public System.Threading.Tasks.Task HandleAsync(ScxDetectedMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(ScxDetectedMessage message)
        {
            _scxDetected = message.ScxDetected;
        }

        /// <summary>
        /// Shows the tracer's text in a dialog and then pushes the trace to the client.
        /// </summary>
        public void DumpTraceData()
        {
            Globals.WindowManager.ShowDialog(new ErrorDialogViewModel("Trace", _tracer.ToString()));
            _tracer.PushToClient();
        }

        public void ClearTraceData()
        {
            _tracer.Clear();
        }

        /// <summary>
        /// Records a trace entry and then throws on purpose to exercise exception handling.
        /// </summary>
        public void ThrowTestException()
        {
            _tracer.Trace("Throwing test exception"); 
            throw new Exception("Test Exception");
        }
    }
}
