/*
 * Builds lists of camera and audio devices from a native device database. Initialize creates the
 * database object once into a static pointer. getDeviceInfo and getAudioDeviceInfo then have the
 * native side fill a pinned buffer with pipe-separated text, parse it into records and return the
 * rebuilt lists. Camera records are filtered to a few resolution and frame rate combinations and
 * merged per device Id, while audio records are merged per Id only. Every native call runs under
 * Library.Lock, and the lists are instance state, cleared on each parse.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using dramevanWorkerManager.Core;
using dramevanWorkerManager.Media;

namespace dramevanWorkerManager.MediaConfiguration
{

    public class DirectShowDeviceDatabase
    {
        private List<UsbCameraDevice> _usbCameraDevices = new List<UsbCameraDevice>();
        private List<UsbAudioDevice> _usbAudioDevices = new List<UsbAudioDevice>();


        private String setupData = "";

        /// <summary>
        /// Accepts 640x480 or 320x240 at a frame rate of 10 or more, or 1280x720 at 5 or more; for
        /// example, 1280x720 at 7 passes while 640x480 at 7 is dropped.
        /// </summary>
        private bool useFrameType(int cx, int cy, int frameRate)
        {
            if((cx == 640) && (cy == 480) && (frameRate >= 10))
                return true;
            if ((cx == 320) && (cy == 240) && (frameRate >= 10))
                return true;
            if ((cx == 1280) && (cy == 720) && (frameRate >= 5))
                return true;
																	
            return false;
        }

		 /// <summary>
		 /// Each video record is nine '|'-terminated fields in this order: Id, display name, media
		 /// type GUID, format type GUID, frame rate, frame size, stride, cx, cy; of these only the
		 /// Id, display name, frame rate, cx and cy are kept.
		 /// </summary>
		 protected int DeserializeVideo(String src)
        {
            int hr = 0;
            int cx, cy, frameRate;
            String displaystr;

			_usbCameraDevices.Clear();
						
			String strsrc = src;
			
			// The loop stops once the remaining text is one character or less, or has no '|' after
			// its first character; unwritten parts of the char array stay '\0' and hold no '|'. A
			// record that lacks a later '|' gives Substring a length of -1, which throws
			// ArgumentOutOfRangeException.
			while( (strsrc.Length > 1) && (strsrc.IndexOf("|") > 0))
			{
				String srcPinName = "";

				srcPinName = strsrc.Substring(0, strsrc.IndexOf("|"));
            	strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	String displayName = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);
            	
				// Guid.Parse throws FormatException on a malformed GUID; this ends the parse, and
				// the devices added so far stay in the list.
				Guid mediaType = Guid.Parse(displaystr);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	Guid formattype = Guid.Parse(displaystr);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	// Convert.ToInt32 reads the field as a decimal int; for example, the text
            	// "30|921600|..." gives a frameRate of 30 and leaves "921600|..." for the frame
            	// size.
            	frameRate = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	int frameSize = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

           		displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	int stride = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	cx = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	cy = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);
				
				// A known Id gets the frame rate added to its matching resolution, or a new
				// resolution if none matches, and an unknown Id becomes a new device; for example,
				// A 640x480@30, A 640x480@15 and A 320x240@30 yield one device A with 640x480
				// {30,15} and 320x240 {30}.
				if(useFrameType(cx, cy, frameRate))
				{
					bool bFound = false;
					
					foreach(UsbCameraDevice usbDevice in _usbCameraDevices)
					{
						if(usbDevice.Id == srcPinName)
						{
							bFound = true;
	
							bool bDeviceRezFound = false;
							
							foreach(Resolution resoluton in usbDevice.Resolutions)
							{
								bool bRezFrameFound = false;
								
								if( (resoluton.CameraResolutionX == cx) && (resoluton.CameraResolutionY == cy))
								{
									bDeviceRezFound = true;
									
									foreach(int framerate in resoluton.Framerates)
									{
										if(framerate == frameRate)
										{
											bRezFrameFound = true;
											break;
										}
									}
							
									if(!bRezFrameFound)
										resoluton.Framerates.Add(frameRate);
								}
							}

							if(!bDeviceRezFound)
							{
								Resolution newRezRate = new Resolution();
								newRezRate.Framerates = new System.Collections.Generic.List<int>();
								newRezRate.CameraResolutionX = cx;
								newRezRate.CameraResolutionY = cy;
								newRezRate.Framerates.Add(frameRate);
								usbDevice.Resolutions.Add(newRezRate);
							}
							
							break;
						}
					}
					
					// The first record for an Id sets the device's Name; the display names in
					// later records for the same Id are not read.
					if(!bFound)
					{						
						UsbCameraDevice newCameraDevice = new UsbCameraDevice();
						newCameraDevice.Resolutions = new System.Collections.Generic.List<Resolution>();
						newCameraDevice.Id = srcPinName;
						newCameraDevice.Name = displayName;
						
						Resolution newRezRate = new Resolution();
						newRezRate.CameraResolutionX = cx;
						newRezRate.CameraResolutionY = cy;
						newRezRate.Framerates = new System.Collections.Generic.List<int>();
						newRezRate.Framerates.Add(frameRate);
												
						newCameraDevice.Resolutions.Add(newRezRate);						
						_usbCameraDevices.Add(newCameraDevice);
					}
				}
			}
			
			return hr;
		}
		
		protected bool useAudioType(Guid formattype, int nChannels, int nSamplesPerSec, int wBitsPerSample)
        {
            // Keeps a record whose format type is FormatType.WaveEx or Guid.Empty and drops any
            // other.
            if((formattype != FormatType.WaveEx) && (formattype != Guid.Empty))
				return false;
			
			return true;
		}
		
		protected int DeserializeAudio(String src)
        {
            int hr = 0;
            int nChannels, nSamplesPerSec, wBitsPerSample;
            String displaystr;

			_usbAudioDevices.Clear();
						
			String strsrc = src;
			
			// An audio record is eight '|'-terminated fields: Id, display name, media type GUID,
			// subtype GUID, format type GUID, channels, samples per second and bits per sample;
			// the same loop-end and failure rules as in the video parse apply.
			while( (strsrc.Length > 1) && (strsrc.IndexOf("|") > 0))
			{
				String srcPinName = "";

				srcPinName = strsrc.Substring(0, strsrc.IndexOf("|"));
            	strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);
					
				String displayName = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);
            		
				displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);
            	
				Guid mediaType = Guid.Parse(displaystr);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	Guid subType = Guid.Parse(displaystr);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

				Guid formattype = Guid.Parse(displaystr);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	nChannels = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

           		displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	nSamplesPerSec = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);

            	displaystr = strsrc.Substring(0, strsrc.IndexOf("|"));
            	wBitsPerSample = Convert.ToInt32(strsrc.Substring(0, strsrc.IndexOf("|")));
				strsrc = strsrc.Substring(strsrc.IndexOf("|") + 1);
				
				if(useAudioType(formattype, nChannels, nSamplesPerSec, wBitsPerSample))
				{
					bool bFound = false;

					// Audio devices are deduplicated by Id alone; no format is stored, so repeated
					// records for a known Id change nothing.
					foreach(UsbAudioDevice usbDevice in _usbAudioDevices)
					{
						if(usbDevice.Id == srcPinName)
						{
							bFound = true;
							break;
						}
					}
					
					if(!bFound)
					{						
						UsbAudioDevice newAudioDevice = new UsbAudioDevice();
						newAudioDevice.Id = srcPinName;
						newAudioDevice.Name = displayName;
												
						_usbAudioDevices.Add(newAudioDevice);
					}
				}
			}
			
			return hr;
		}

        /// <summary>
        /// Creates the native database into the shared static pointer under Library.Lock. Returns
        /// false if no Library is available and throws if the create call returns a negative
        /// status. It must run before the get methods, which pass deviceDatabase as it stands.
        /// </summary>
        public static bool Initialize()
        {
            Library dll = MediaModule.getLibrary();
            if(dll == null)
				return false;
			
			int hr;

            lock (Library.Lock)
            {						
                hr = dll.DSDeviceDB_CoCreate(ref deviceDatabase);
                Base.ThrowFailed(hr);
            }
			
            return true;
        }

        public static bool Shutdown()
        {
            return true;
        }

        /// <summary>
        /// Static, so every DirectShowDeviceDatabase instance reads the one database created by
        /// Initialize; the value stays IntPtr.Zero until then.
        /// </summary>
        protected static IntPtr deviceDatabase = IntPtr.Zero;

        /// <summary>
        /// Pins a char array so the native side can write into it, copies the whole array into
        /// setupData and parses it, then frees the pin and throws on a negative status. Parsing
        /// runs before the status check, so the list reflects whatever was written.
        /// </summary>
        public List<UsbCameraDevice> getDeviceInfo()
        {
            lock (Library.Lock)
            {
                uint iBufferSize = 256000;
				
				char[] tmpData = new char[iBufferSize];
				
				GCHandle buffer = GCHandle.Alloc(tmpData, GCHandleType.Pinned);
				
				int hr = MediaModule.getLibrary().DSDeviceDB_GetVideoData(deviceDatabase, buffer.AddrOfPinnedObject(), iBufferSize);
											
				setupData = new String(tmpData);

                DeserializeVideo(setupData);
				
				buffer.Free();
                Base.ThrowFailed(hr);
            }
			
			return _usbCameraDevices;
        }
		
		/// <summary>
		/// Runs the same sequence as getDeviceInfo, but fills and returns the audio list.
		/// </summary>
		public List<UsbAudioDevice> getAudioDeviceInfo()
        {
            lock (Library.Lock)
            {
                uint iBufferSize = 256000;
				
				char[] tmpData = new char[iBufferSize];
				
				GCHandle buffer = GCHandle.Alloc(tmpData, GCHandleType.Pinned);
				
				int hr = MediaModule.getLibrary().DSDeviceDB_GetAudioData(deviceDatabase, buffer.AddrOfPinnedObject(), iBufferSize);
											
				setupData = new String(tmpData);

                DeserializeAudio(setupData);
				
				buffer.Free();
                Base.ThrowFailed(hr);
            }
			
			return _usbAudioDevices;
        }
        /// <summary>
        /// This method and CheckNVidiaGraphicsDriver return the native int as is, without
        /// ThrowFailed, and hold Library.Lock for the call like the other native calls.
        /// </summary>
        public static int GetCudaEncoderState()
        {
            int hr = -1;
            lock (Library.Lock)
            {
                hr = MediaModule.getLibrary().GetCudaEncoderState();
            }
            return hr;
        }
        public static int CheckNVidiaGraphicsDriver()
        {
            int hr = -1;
            lock (Library.Lock)
            {
                hr = MediaModule.getLibrary().CheckNVidiaGraphicsDriver();
            }
            return hr;
        }
    }
}
