/*
 * Holds one camera's identity, brand, type, network address, credentials, status, PTZ flag and
 * video source, for binding to views. Most setters raise a Caliburn.Micro property-change
 * notification so bound views re-read the value, but IsAudio is a plain auto-property and raises
 * none. The management URL is stored as a template, and its getter puts the camera's address in
 * place of "{ip}". IsManagementEnabled has no storage of its own and is computed from that getter.
 * For that reason the URL setter notifies both properties.
 */
using System;
using System.Net;
using Caliburn.Micro;

namespace DramevanPlayer.Model
{
    public class Camera : PropertyChangedBase
    {
        /// <summary>
        /// Nothing is initialised here, so strings and the address start null, the flags start
        /// false and Status starts at its type's default value.
        /// </summary>
        public Camera() 
        { 
        }

        private int _id;
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                NotifyOfPropertyChange(() => Id);
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        private string _brandName;
        /// <summary>
        /// Gets or sets the name of the brand (e.g. Axis, Panasonic)
        /// </summary>
        public string BrandName
        {
            get 
            { 
                return _brandName; 
            }
            set 
            {
                _brandName = value;
                NotifyOfPropertyChange(() => BrandName);
            }
        }

        private string _cameraType;
        public string CameraType
        {
            get 
            { 
                return _cameraType; 
            }
            set 
            {
                _cameraType = value;
                NotifyOfPropertyChange(() => CameraType);
            }
        }

        private IPAddress _cameraIP;
        public IPAddress CameraIP
        {
            get 
            { 
                return _cameraIP; 
            }
            set 
            {
                _cameraIP = value;
                NotifyOfPropertyChange(() => CameraIP);
            }
        }

        private string _cameraUserName;
        public string CameraUserName
        {
            get 
            { 
                return _cameraUserName; 
            }
            set 
            {
                _cameraUserName = value;
                NotifyOfPropertyChange(() => CameraUserName);
            }
        }

        private string _cameraPassword;
        public string CameraPassword
        {
            get 
            { 
                return _cameraPassword; 
            }
            set 
            {
                _cameraPassword = value;
                NotifyOfPropertyChange(() => CameraPassword);
            }
        }

        private string _cameraManagementUrl;
        /// <summary>
        /// URL to website where camera can be managed (typically the camera's home page)
        /// </summary>
        public string CameraManagementUrl
        {
            get 
            {
                // Substitution happens only when both an address and a non-empty template exist;
                // otherwise the stored text is returned unchanged. For example, with CameraIP set,
                // every "{ip}" in the template becomes the IPAddress.ToString() text, and with
                // CameraIP null the raw "{ip}" stays in the result.
                if (_cameraIP != null &&
                    !string.IsNullOrEmpty(_cameraManagementUrl))
                {
                    return _cameraManagementUrl.Replace("{ip}", _cameraIP.ToString());
                }

                return _cameraManagementUrl;
            }
            set 
            {
                _cameraManagementUrl = value;
                NotifyOfPropertyChange(() => CameraManagementUrl);
                // IsManagementEnabled is derived from this property, so bindings to it are told to
                // re-read whenever the template changes.
                NotifyOfPropertyChange(() => IsManagementEnabled);
            }
        }

        /// <summary>
        /// Whether this camera's management is accessible
        /// </summary>
        public bool IsManagementEnabled
        {
            get
            {
                // This reads through the CameraManagementUrl getter, but substituting a non-empty
                // address never empties the text. So the result is true exactly when a non-empty
                // template has been stored, whether or not CameraIP is set.
                if (!String.IsNullOrEmpty(CameraManagementUrl))
                {
                    return true;
                }
                return false;
            }
        }

        private CameraStates _status;
        public CameraStates Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                NotifyOfPropertyChange(() => Status);
            }
        }

        private bool _isPTZSupported;
        public bool IsPTZSupported
        {
            get
            {
                return _isPTZSupported;
            }
            set
            {
                _isPTZSupported = value;
                NotifyOfPropertyChange(() => IsPTZSupported);
            }
        }

        /// <summary>
        /// Whether or not the camera is an audio device.
        /// </summary>
        public bool IsAudio { get; set; }

        private Uri _source;
        /// <summary>
        /// URI for accessing camera video.
        /// </summary>
        public Uri Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
                NotifyOfPropertyChange(() => Source);
            }
        }
    }
}
