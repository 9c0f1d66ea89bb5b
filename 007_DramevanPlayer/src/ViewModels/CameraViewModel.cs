/*
 * Drives one camera tile: it wraps a player view model and sends pan, tilt, zoom and preset
 * commands to the service. It also tracks connection state, errors and the preset list for the
 * view. The live constructor builds a live player and reads a brand block list from the start-up
 * parameters; once the player reports loaded, it fetches presets and marks the camera connected.
 * The playback constructor builds a debrief player around a new Camera and sets up none of this.
 * Each movement command sets PTZIsMoving, calls the service and schedules a delayed reset, while
 * preset changes schedule a delayed refetch of the list. Status and device-error messages arrive
 * through the event aggregator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Media;
using Dramevan.UserManagement;
using Caliburn.Micro;
using DramevanPlayer.Feed;
using DramevanPlayer.Feed.Sync;
using DramevanPlayer.Helpers;
using DramevanPlayer.Messages;
using DramevanPlayer.Model;
using DramevanPlayer.Services;
using DramevanPlayer.UI;
using DramevanPlayer.ViewModels.Interfaces;
using DramevanPlayer.Utilities;
using File = Zalrevel.SimulationLib.File;
using Dramevan.Shared;
using Telerik.Windows.Controls;

namespace DramevanPlayer.ViewModels
{
    [Export(typeof(CameraViewModel))]
    public class CameraViewModel : Screen, IHandle<CameraStatusMessage>, IHandle<DeviceErrorMessage>
    {
        /// <summary>
        /// How long PTZIsMoving stays true after a movement command before it is cleared.
        /// </summary>
        private const int MOVING_MESSAGE_DELAY_MILLISECONDS = 2000;
        /// <summary>
        /// Cap on presets: fetched lists are cut to this many, and adding a preset is refused once
        /// the list reaches it.
        /// </summary>
        private const int MAXIMUM_AMOUNT_OF_CAMERA_POSITIONS_SUPPORTED = 5;
        /// <summary>
        /// Wait between asking the service to add or remove a preset and refetching the list.
        /// </summary>
        private const int CAMERA_POSITIONS_REFRESH_DELAY_MILLISECONDS = 3000;
        private readonly IEventAggregator _events;
        private readonly IDramevanService _service;
        /// <summary>
        /// Clears PTZIsMoving on the UI dispatcher; only the live constructor sets it, so in
        /// playback ResetPTZIsMoving does nothing.
        /// </summary>
        private Action _changeMovingMessageBoolAction;
        /// <summary>
        /// Brand names for which PTZ controls are hidden; null when no list was passed at start-up.
        /// </summary>
        string[] ptzBlackList;

        private Camera _camera;
        private bool _isConnected;
        private List<string> _cameraPositions;
        private string _cameraErrorMessage;
        private IPlayerViewModel _player;
        private bool _isVisible;
        private bool _ptzIsMoving;

        [ImportingConstructor]
        public CameraViewModel(Camera camera, IEventAggregator events, IDramevanService service, ILive liveSync, PlayerType type)
        {
            _service = service;
            _events = events;
            Camera = camera;
            IsConnected = false;
            

            ptzBlackList = GetBlackList();

            // The live player gets the camera's source and brand. Its loaded handler fetches
            // presets and then sets IsConnected, so the camera shows as connected only once the
            // player has loaded.
            Player = new PlayerViewModel(Camera.Source, events, liveSync, type, _service, camera.BrandName);
            Player.OnPlayerLoaded += (a, b) =>
            {
                GetPTZPositions();

                IsConnected = true;
            };


            // Subscribing registers this instance for CameraStatusMessage and DeviceErrorMessage.
            _events.Subscribe(this);

            _changeMovingMessageBoolAction = () =>
                    {
                        //Needs to be done on the UI Thread
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            PTZIsMoving = false;
                        });
                    };
        }

        private string[] GetBlackList()
        {
            if (App.InitParams != null && App.InitParams.ContainsKey("PTZBlackList"))
            {
                var blackList = App.InitParams["PTZBlackList"].ToString();
                return blackList.Split('\u000B');
            }

            return null;
            
        }

        [ImportingConstructor]
        public CameraViewModel(IEnumerable<File> files, string ssxPath, Uri source, IEventAggregator events, IDramevanService service, IVideoSyncManager videosyncmanager, IDiagnosticsTracer tracer, PlayerType type, Func<int, int> unconnectedPlayerHandler, int playerId, string deviceName)
        {
            _service = service;
            _events = events;
            // Playback tiles start from a new Camera, so its Id, brand and PTZ flags are whatever
            // a fresh Camera holds.
            Camera = new Camera();
            Player = new DebriefPlayerViewModel(files, ssxPath, source, events, videosyncmanager, tracer, type, _service, deviceName, unconnectedPlayerHandler, playerId);

            _events.Subscribe(this);
   
        }

        /// <summary>
        /// On deactivation the view model stops receiving aggregator messages and drops its player
        /// reference.
        /// </summary>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            if (_events != null)
                _events.Unsubscribe(this);

            if (Player != null)
                Player.OnPlayerLoaded -= (a, b) => GetPTZPositions();
            Player = null;
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public string[] PTZBlackList
        {
            get { return ptzBlackList; }
            set { ptzBlackList = value; }
        }

        public Camera Camera
        {
            get
            {
                return _camera;
            }
            set
            {
                _camera = value;
                NotifyOfPropertyChange(() => Camera);
                // PreloaderImage is derived from Camera, so it is re-raised whenever Camera is
                // replaced.
                NotifyOfPropertyChange(() => PreloaderImage);
            }
        }

        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
                    NotifyOfPropertyChange(() => IsConnected);
            }
        }

        /// <summary>
        /// True only when the camera allows management and the start-up parameters mark the user as
        /// an admin.
        /// </summary>
        public bool IsManagementEnabled
        {
            get
            {
                return (Camera.IsManagementEnabled && CameraPropertiesActive);
            }
        }

        public string Title
        {
            get
            {
                return Camera != null ? Camera.Name : String.Empty;
            }
        }

        public List<string> CameraPositions
        {
            get
            {
                return _cameraPositions;
            }
            set
            {
                _cameraPositions = value;
                NotifyOfPropertyChange(() => CameraPositions);
            }
        }

        public string CameraErrorMessage
        {
            get
            {
                return _cameraErrorMessage;
            }
            set
            {
                _cameraErrorMessage = value;
                NotifyOfPropertyChange(() => CameraErrorMessage);
            }
        }

        public IPlayerViewModel Player
        {
            get
            {
                return _player;
            }
            set
            {
                _player = value;
                NotifyOfPropertyChange(() => Player);
            }
        }

        private const string isUserAdmin = "isUserAdmin";

        /// <summary>
        /// Reads the isUserAdmin start-up parameter; a missing key or null value gives false, while
        /// text other than "true" or "false" (in any case) makes Boolean.Parse throw.
        /// </summary>
        public bool CameraPropertiesActive 
        {
            get
            {
                return (App.InitParams.ContainsKey(isUserAdmin) && App.InitParams[isUserAdmin] != null) && Boolean.Parse(App.InitParams[isUserAdmin]);
            }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        public ImageSource PreloaderImage
        {
            get
            {
                // Only cameras whose type is "pm", compared without regard to case, get a loading
                // image; any other or missing type gives no image.
                if (Camera != null && Camera.CameraType != null)
                {
                    if (Camera.CameraType.ToLowerInvariant() == "pm")
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/DramevanPlayer;component/Images/PMLoading.png", UriKind.Relative));
                    else
                        return null;
                }
                return null;
            }
        }

        #region PTZ

        /// <summary>
        /// Every movement command follows the same order: mark moving, send the command, then
        /// schedule a reset. Each press schedules its own reset, so two presses one second apart
        /// clear the flag two seconds after the first press, only one second after the second.
        /// </summary>
        public void PanLeft()
        {
            PTZIsMoving = true;
            _service.PanLeft(Camera.Id);
            ResetPTZIsMoving();
        }

        public void PanRight()
        {
            PTZIsMoving = true;
            _service.PanRight(Camera.Id);
            ResetPTZIsMoving();
        }

        public void TiltUp()
        {
            PTZIsMoving = true;
            _service.TiltUp(Camera.Id);
            ResetPTZIsMoving();
        }

        public void TiltDown()
        {
            PTZIsMoving = true;
            _service.TiltDown(Camera.Id);
            ResetPTZIsMoving();
        }

        public void ZoomIn()
        {
            PTZIsMoving = true;
            _service.ZoomIn(Camera.Id);
            ResetPTZIsMoving();
        }

        public void ZoomOut()
        {
            PTZIsMoving = true;
            _service.ZoomOut(Camera.Id);
            ResetPTZIsMoving();
        }

        /// <summary>
        /// Moves to a named preset, with the same moving-flag handling as the other movement
        /// commands.
        /// </summary>
        public void PTZGotoPosition(string presetname)
        {
            PTZIsMoving = true;
            _service.PTZGotoPosition(Camera.Id, presetname);
            ResetPTZIsMoving();
        }

        /// <summary>
        /// Calls the hosting page's openNewWindow script function with the camera's management URL.
        /// </summary>
        public void OpenAdminPage()
        {
            HtmlPage.Window.Invoke("openNewWindow", Camera.CameraManagementUrl);
        }

        public void PTZSetPreset()
        {
            // In this class only GetPTZPositions fills CameraPositions, so before presets arrive,
            // or for a camera without PTZ support, nothing happens.
            if (CameraPositions == null)
            {
                return;
            }
            
            // With the cap of 5, a list already holding 5 presets shows a message dialog instead
            // of the name dialog.
            if ( CameraPositions.Count >= MAXIMUM_AMOUNT_OF_CAMERA_POSITIONS_SUPPORTED )
            {
                DramevanPlayer.Utilities.Globals.WindowManager.ShowDialog(
                    new DialogViewModel(AppResources.CameraPositionsMaximumAmountMessageTitle,
                        string.Format(AppResources.CameraPositionsMaximumAmountMessageText, MAXIMUM_AMOUNT_OF_CAMERA_POSITIONS_SUPPORTED.ToString()),
                        AppResources.DialogViewOKButtonText, String.Empty, null));
                return;
            }
            
            // The dialog's Save passes the validated name here; the list is refetched after a
            // delay rather than right after the service call.
            DramevanPlayer.Utilities.Globals.WindowManager.ShowDialog(new CameraPositionDialogViewModel(name =>
            {
                _service.PTZCameraSetPreset(Camera.Id, name);
                DelayExecution(() =>{GetPTZPositions();}, CAMERA_POSITIONS_REFRESH_DELAY_MILLISECONDS);
            }));
        }

        /// <summary>
        /// The preset name is not checked against the list; the delayed refetch shows the outcome.
        /// </summary>
        public void PTZRemovePreset(string presetname)
        {
            _service.PTZCameraRemovePreset(Camera.Id, presetname);
            DelayExecution(() => { GetPTZPositions(); }, CAMERA_POSITIONS_REFRESH_DELAY_MILLISECONDS);
        }

        public void GetPTZPositions()
        {
            // Cameras without PTZ support never request presets, so CameraPositions keeps its
            // current value.
            if (Camera.IsPTZSupported)
            {
                // The service reports back through this callback; for example, 7 returned presets
                // are cut to the first 5.
                Action<List<string>> completedCallback = positions => CameraPositions = positions.Take(MAXIMUM_AMOUNT_OF_CAMERA_POSITIONS_SUPPORTED).ToList();
                _service.PTZFetchCameraPositions(Camera.Id, completedCallback);
            }
        }

        /// <summary>
        /// Sleeps on a BackgroundWorker thread, then runs the action from RunWorkerCompleted, which
        /// BackgroundWorker raises on the synchronization context of the starting thread when there
        /// is one.
        /// </summary>
        private void DelayExecution(Action myMethod, int delayInMilliseconds)
        {
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += (s, e) => System.Threading.Thread.Sleep(delayInMilliseconds);
            bw.RunWorkerCompleted += (s, e) => myMethod();
            bw.RunWorkerAsync();
        }

        public bool IsPTZSupported
        {
            get
            {
                // PTZ controls need a camera with PTZ support, an admin user and a brand that is
                // not on the block list.
                return (Camera != null && Camera.IsPTZSupported && CameraPropertiesActive & !IsOnPTZBlackList());
            }
        }

        private bool IsOnPTZBlackList()
        {
            bool isOnBlackList = false;
            if(Camera != null && PTZBlackList != null  )
            {
                // Brand names must match exactly, including case.
                isOnBlackList = PTZBlackList.Contains(Camera.BrandName);
            }
            return isOnBlackList;
        }

        public bool PTZIsMoving
        {
            get
            {
                return _ptzIsMoving;
            }
            set
            {
                _ptzIsMoving = value;
                NotifyOfPropertyChange(() => PTZIsMoving);
            }
        }

        /// <summary>
        /// Does nothing when no reset action was set up, leaving PTZIsMoving as it was set.
        /// </summary>
        private void ResetPTZIsMoving()
        {
            if(_changeMovingMessageBoolAction != null)
                DelayExecution(_changeMovingMessageBoolAction, MOVING_MESSAGE_DELAY_MILLISECONDS); 
        }


        #endregion


        /// <summary>
        /// The async handler runs the synchronous Handle and returns a completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(CameraStatusMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(CameraStatusMessage message)
        {
            Camera.Status = message.Status;
        }

        public System.Threading.Tasks.Task HandleAsync(DeviceErrorMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(DeviceErrorMessage message)
        {
            // Errors for other devices are ignored; a matching error replaces the previous error
            // text.
            if (message.DeviceId == Camera.Id)
            {
                CameraErrorMessage = message.Message;
            }
        }
    }
}
