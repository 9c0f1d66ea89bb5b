/*
 * Drives the live viewer shell by turning device lists from the live service agent into camera
 * view models, plus an optional audio player, and showing them through a layout template. Device
 * lists arrive on the agent's Cameras stream and go to UpdateCameras, which rebuilds CameraViews
 * through ParseCameraData and asks the toolbar to load and auto-select layouts for that camera
 * count. Layout messages from the event aggregator reach Handle(ChangeViewerLayoutMessage), which
 * calls SetupTemplate to hand CameraViews to a new template and make it the active item. Volume
 * and mute messages act only on SoundPlayer, while recording changes, camera status messages and
 * agent events call the host page's loadDevices script. None of this runs until ActivateModel
 * subscribes, which OnViewAttached triggers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using Dramevan.Shared;
using DramevanPlayer.Services;
using DramevanPlayer.Utilities;
using System.Windows.Browser;
using Caliburn.Micro;
using DramevanPlayer.Model;
using DramevanPlayer.Helpers;
using DramevanPlayer.Messages;
using DramevanPlayer.Feed;
using System.Windows.Media;
using DramevanPlayer.Feed.Sync;

namespace DramevanPlayer.ViewModels
{
    [Export(typeof(IShell))]
    public class ViewerViewModel : Conductor<Caliburn.Micro.Screen>, IShell, IHandle<ChangeViewerLayoutMessage>, IHandle<SetVolumeMessage>,IHandle<SetVolumeMutedMessage>, IHandle<CameraStatusMessage>
    {
        private ILiveServiceAgent _liveServiceAgent;
        private IDramevanService _service;
        private IEventAggregator _events;
        private IVideoSyncManager _syncManager;
        private ILive _liveSync;
        /// <summary>
        /// Last audio-type device from the most recent device list, kept so SetupTemplate can
        /// rebuild the sound player each time the layout changes; null when the list had no audio
        /// device.
        /// </summary>
        private DramevanPlayer.LiveDataService.Device _mic;

        private ObservableCollection<CameraViewModel> _cameras;
        private CameraViewModel _fullScreenCamera;
        private CameraViewModel _soundPlayer;

        private BaseTemplateViewModel _choosenTemplate;
        /// <summary>
        /// Starts true so the first value from the IsRecording stream is swallowed and only later
        /// changes refresh the host page.
        /// </summary>
        private bool skipIsRecording = true;

        [ImportingConstructor]
        public ViewerViewModel(IEventAggregator events, ILiveServiceAgent liveserviceagent, IDramevanService service, IVideoSyncManager syncManager, ILive liveSync)
        {
            _service = service;
            _events = events;
            _liveServiceAgent = liveserviceagent;
            _syncManager = syncManager;
            _liveSync = liveSync;
            CameraViews = new ObservableCollection<CameraViewModel>();

            LiveToolbar = new LiveToolbarViewModel(_events, _service, _liveServiceAgent);

            // Shows a placeholder info screen as the active item until the first device list or
            // layout message replaces it.
            this.ChangeActiveItem(new InfoViewModel(AppResources.CamerasInitializingInfoMessage), true);
        }

        protected override void OnViewAttached(object view, object context)
        {
            // Subscriptions and the agent connection are set up here, before the base class
            // finishes attaching the view, so device updates can reach CameraViews as soon as the
            // view exists.
            ActivateModel();
            LiveToolbar.ActivateModel();
            base.OnViewAttached(view, context);
        }

        public void ActivateModel()
        {
            // Registers this instance for every IHandle message type it declares: layout, volume,
            // mute and camera status.
            _events.Subscribe(this);

            _liveServiceAgent.Connect();

            _liveServiceAgent.Cameras.Subscribe(
                 t =>
                 {
                     UpdateCameras(t);
                     UpdateHtml();
                 }
            );

            _liveServiceAgent.ErrorMessage.Subscribe(
                 t =>
                 {
                     if (!string.IsNullOrEmpty(t))
                     {
                         DramevanPlayer.Utilities.Globals.ToastNotification.ShowMessage(t, NotificationIcon.Error, 5.0f);
                     }
                 }
            );

            // The first emission only flips skipIsRecording to false; every later emission calls
            // UpdateHtml.
            _liveServiceAgent.IsRecording.Subscribe(
                t =>
                {
                    if (!skipIsRecording)
                    {
                        UpdateHtml();
                    }
                    else
                    {
                        skipIsRecording = false;
                    }
                }
            );

            _liveServiceAgent.UpdateHtml += (s, e) => { UpdateHtml(); };
        }

       
        public LiveToolbarViewModel LiveToolbar { get; set; } 

        public ObservableCollection<CameraViewModel> CameraViews
        {
            get { return _cameras; }
            set { _cameras = value; NotifyOfPropertyChange(() => CameraViews); }
        }

        public CameraViewModel FullScreenCamera
        {
            get { return _fullScreenCamera; }
            set { _fullScreenCamera = value; NotifyOfPropertyChange(() => FullScreenCamera); }
        }

        public CameraViewModel SoundPlayer
        {
            get { return _soundPlayer; }
            set { _soundPlayer = value; NotifyOfPropertyChange(() => SoundPlayer); }
        }

        public BaseTemplateViewModel ChoosenTemplate
        {
            get { return _choosenTemplate; }
            set { _choosenTemplate = value; NotifyOfPropertyChange(() => ChoosenTemplate); }
        }

        /// <summary>
        /// Rebuilds the whole camera list on each device update rather than merging, so view models
        /// from the previous list are discarded.
        /// </summary>
        private void UpdateCameras(List<LiveDataService.Device> cameras)
        {
            CameraViews.Clear();
            ParseCameraData(cameras);

            if (CameraViews.Count() > 0)
            {
                // Counts only cameras already connected; the rest are counted later as their
                // players finish loading.
                LiveToolbar.ActiveCameras = CameraViews.Where(x => x.IsConnected == true).Count();

                if (CameraViews.Count() > 0)
                {
                    LiveToolbar.LoadLayouts(CameraViews.Count);
                    LiveToolbar.AutoSelectLayout(CameraViews.Count);
                }

                // Each still-disconnected camera gets a handler that adds one to ActiveCameras
                // when its player loads. For example, with 3 cameras and 1 connected,
                // ActiveCameras starts at 1 and reaches 3 after both remaining players load.
                if (LiveToolbar.ActiveCameras < CameraViews.Count())
                {
                    foreach (var camera in CameraViews.Where(x => x.IsConnected == false))
                    {
                        camera.Player.OnPlayerLoaded += (a, b) =>
                        {
                            LiveToolbar.ActiveCameras++;
                        };
                    }
                }
            }
            else
            {
                // With no video devices the info screen replaces any active template and the
                // toolbar count is reset to zero.
                this.ChangeActiveItem(new InfoViewModel(AppResources.NoCamerasActiveInfoMessage), true);
                LiveToolbar.ActiveCameras = 0;
            }
        }
        /// <summary>
        /// Calls the host page's loadDevices script function only if the page defines it. An
        /// InvalidOperationException from the HTML bridge is logged rather than rethrown, so a
        /// refresh attempt never breaks the caller.
        /// </summary>
        private void UpdateHtml()
        {
            try
            {
                if (HtmlPage.Window.GetProperty("loadDevices") != null)
                {
                    HtmlPage.Window.Invoke("loadDevices");
                }
            }
            catch (InvalidOperationException ex)
            {
                LoggerManager.LogException(ex);
            }
        }

        private void ParseCameraData(List<LiveDataService.Device> cameras)
        {
            // The sync service is sized with the full device count, audio devices included, not
            // just the video devices added below.
            _liveSync.Initialize(cameras.Count);
            // Only devices whose mediatype property is exactly "Video" become camera view models;
            // a missing property yields an empty string and the device is skipped.
            cameras.Where(x => TryGetDeviceProperty(x, "mediatype") == "Video").ToList().ForEach(c =>
            {
                string source = "";
                if (!string.IsNullOrEmpty(TryGetDeviceProperty(c, "url")))
                {
                    source = TryGetDeviceProperty(c, "url");
                    source = source.Replace("{ip}", TryGetDeviceProperty(c, "ip"));
                }
                else if (!string.IsNullOrEmpty(TryGetDeviceProperty(c, "video_path")))
                {
                    source = string.Format("file://{0}", TryGetDeviceProperty(c, "video_path")).Replace(@"\", "/");
                }
                System.Net.IPAddress ipadd;
                string ipVal = TryGetDeviceProperty(c, "ip");
                // An unparseable ip string leaves ipadd null, because TryParse sets its out value
                // to null on failure.
                if (!String.IsNullOrEmpty(ipVal))
                {
                    System.Net.IPAddress.TryParse(ipVal, out ipadd);
                }
                else
                {
                    // With no ip property, the camera gets an address built from four zero bytes.
                    byte[] ipbytes = new byte[4];
                    ipadd = new System.Net.IPAddress(ipbytes);
                }
                PlayerType type = PlayerType.Video;
                // The brand name must match "Patient Monitor" exactly, case included, to pick the
                // patient monitor player type.
                if (TryGetDeviceProperty(c, "brand_name").Equals("Patient Monitor"))
                {
                    type = PlayerType.PatientMonitor;
                }

                // IsPTZSupported uses bool.Parse, so a non-empty ptz value other than true or
                // false (case-insensitive) throws a FormatException. The Sim viewer's feed URL
                // also carries the device type and USB device id. The other format string has only
                // three placeholders, so its extra arguments do not appear in the URL.
                CameraViews.Add(new CameraViewModel(new Camera()
                {
                    Id = c.Id,
                    Name = c.Name,
                    CameraIP = ipadd,
                    BrandName = TryGetDeviceProperty(c, "brand_name"),
                    CameraManagementUrl = TryGetDeviceProperty(c, "cameramanagement_url"),
                    CameraUserName = TryGetDeviceProperty(c, "user_name"),
                    CameraPassword = TryGetDeviceProperty(c, "user_password"),
                    CameraType = TryGetDeviceProperty(c, "type"),
                    IsPTZSupported = TryGetDeviceProperty(c, "ptz") != string.Empty ? bool.Parse(TryGetDeviceProperty(c, "ptz")) : false,
                    Source = App.IsSimViewer ? new Uri(string.Format("{0}Feed/LiveSource.ashx?source={1}&cameraid={2}&devicetype={3}&usb_device_id={4}", App.SilverlightRootURI, Uri.EscapeDataString(source), c.Id, TryGetDeviceProperty(c, "devicetype"), TryGetDeviceProperty(c, "usb_device_id"), UriKind.Absolute)) : //Special case only for Sim Audio - 2 separate streams same device id. Mic for audio - cam for video
                                                 new Uri(string.Format("{0}Feed/LiveSource.ashx?source={1}&cameraid={2}", App.SilverlightRootURI, Uri.EscapeDataString(source), c.Id, TryGetDeviceProperty(c, "devicetype"), TryGetDeviceProperty(c, "usb_device_id"), UriKind.Absolute))
                }, _events, _service, _liveSync, type));
            });
            // Both are cleared before the audio pass, so a list without an audio device leaves no
            // sound player from an earlier list.
            _mic = null;
            SoundPlayer = null;
            // If several audio devices are present, each one replaces the previous, so the last
            // one in the list becomes _mic and SoundPlayer.
            cameras.Where(x => TryGetDeviceProperty(x, "mediatype") == "Audio").ToList().ForEach(c =>
            {
                _mic = c;
                ParseMicData(_mic);
            });

        }

        /// <summary>
        /// Builds a visible audio-only player for the microphone device and makes it the
        /// SoundPlayer. The Sim viewer's feed URL also carries usb_device_id, while the other
        /// branch sends only the camera id and device type.
        /// </summary>
        private void ParseMicData(DramevanPlayer.LiveDataService.Device mic)
        {
            CameraViewModel camera = null;
            if (App.IsSimViewer)
            {
                camera = new CameraViewModel(new Camera()
                {
                    Id = mic.Id,
                    Name = mic.Name,
                    BrandName = TryGetDeviceProperty(mic, "brand_name"),
                    Source = new Uri(string.Format("{0}Feed/LiveSource.ashx?cameraid={1}&devicetype={2}&usb_device_id={3}", App.SilverlightRootURI, mic.Id, TryGetDeviceProperty(mic, "devicetype"), TryGetDeviceProperty(mic, "usb_device_id"))),
                    IsAudio = true
                }, _events, _service, _liveSync, PlayerType.Audio); //Special case only for Sim Audio - 2 separate streams same device id. Mic for audio - cam for video
            }
            else
            {
                camera = new CameraViewModel(new Camera()
                {
                    Id = mic.Id,
                    Name = mic.Name,
                    BrandName = TryGetDeviceProperty(mic, "brand_name"),
                    Source = new Uri(string.Format("{0}Feed/LiveSource.ashx?cameraid={1}&devicetype={2}", App.SilverlightRootURI, mic.Id, TryGetDeviceProperty(mic, "devicetype"))),
                    IsAudio = true
                }, _events, _service, _liveSync, PlayerType.Audio);
            }
            SoundPlayer = camera;
            SoundPlayer.IsVisible = true;
        }

        /// <summary>
        /// Looks up a device property by tag and returns its value, or an empty string when the tag
        /// is absent. Callers rely on this to compare and check for emptiness without null checks.
        /// SingleOrDefault throws InvalidOperationException if two properties share the same tag.
        /// </summary>
        private string TryGetDeviceProperty(LiveDataService.Device camera, string propertyName)
        {
            var property = camera.DeviceProperties.Where(x => x.Tag == propertyName).SingleOrDefault();

            if (property != null)
                 return property.Value;

            return string.Empty;
        }

        private void SetupTemplate(BaseTemplateViewModel chosentemplate)
        {
            SoundPlayer = null; // to clear the sound... so it doesn't carry to the next layout
            // Creates a fresh sound player from the remembered microphone, so the new layout gets
            // its own audio view model instead of one bound to the old template.
            if (_mic != null)
            {
                ParseMicData(_mic);
            }
            // Full-screen state is cleared so no camera from the previous layout stays enlarged
            // over the new template.
            FullScreenCamera = null;
            ChoosenTemplate = chosentemplate;
            // The template receives the current CameraViews only after it is stored, and it
            // becomes the active item only after its cameras are prepared.
            ChoosenTemplate.PrepareCameras(CameraViews);
            this.ChangeActiveItem(ChoosenTemplate, true);       
        }

        /// <summary>
        /// Runs the synchronous handler and returns an already completed task, so async dispatch
        /// behaves like the direct Handle call.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ChangeViewerLayoutMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(ChangeViewerLayoutMessage message)
        {
            // Maps the layout name to a template view model. Every template gets the same flag and
            // UniformToFill stretch, and any unrecognized name falls back to the single live view.
            switch (message.Layout.Name)
            {
                case "SingleLiveView":
                    SetupTemplate(new SingleLiveTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "SplitStackedPipView":
                    SetupTemplate(new SplitStackedPipTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "SplitView":
                    SetupTemplate(new SplitTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "SplitHorizontalView":
                    SetupTemplate(new SplitHorizontalTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "ThreeStackedPipView":
                    SetupTemplate(new ThreeStackedPipTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "TripleTwoRightView":
                    SetupTemplate(new TripleTwoRightTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "TripleTwoLeftView":
                    SetupTemplate(new TripleTwoLeftTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "ThreeView":
                    SetupTemplate(new ThreeTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "ThreeOneTopView":
                    SetupTemplate(new ThreeOneTopTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourView":
                    SetupTemplate(new FourTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourThreeRightView":
                    SetupTemplate(new FourThreeRightTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "SingleStackedView":
                    SetupTemplate(new SingleStackedTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                case "FourStackedPipView":
                    SetupTemplate(new FourStackedPipTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
                default:
                    SetupTemplate(new SingleLiveTemplateViewModel(_events, true, Stretch.UniformToFill));
                    break;
            }
        }

        public System.Threading.Tasks.Task HandleAsync(SetVolumeMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(SetVolumeMessage message)
        {
            // Volume changes apply only to the audio player; without an audio device, or before
            // its media element exists, the message is ignored.
            if (SoundPlayer != null && SoundPlayer.Player != null && SoundPlayer.Player.Media != null)
            {
                SoundPlayer.Player.Media.Volume = message.Volume;
            }
        }

        public System.Threading.Tasks.Task HandleAsync(SetVolumeMutedMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(SetVolumeMutedMessage message)
        {
            // Mute is guarded the same way as volume, so it is ignored when there is no sound
            // player or media element.
            if (SoundPlayer != null && SoundPlayer.Player != null && SoundPlayer.Player.Media != null)
            {
                SoundPlayer.Player.Media.IsMuted = message.IsMuted;
            }
        }

        public System.Threading.Tasks.Task HandleAsync(CameraStatusMessage message, System.Threading.CancellationToken cancellationToken) { Handle(message); return System.Threading.Tasks.Task.CompletedTask; }
        public void Handle(CameraStatusMessage message)
        {
            // Only transitions into Recording or Stopped refresh the host page; other camera
            // states are ignored.
            if (message.Status == CameraStates.Recording || message.Status == CameraStates.Stopped)
            {
                UpdateHtml();
            }
        }
    }
}
