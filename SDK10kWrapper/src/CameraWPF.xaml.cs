using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Microsoft.Win32;

namespace SDK10kWrapper
{
    /// <summary>
    /// These attributes inform only code that reads the interface itself. Attributes on interface
    /// members are not inherited, so the implementing class repeats them on its own properties.
    /// </summary>
    public interface ICameraWPF
    {
        [DefaultValue("192.168.1.1")]
        [Category(".Camera")]
        [Description("Camera Server IP Address")]
        string Online_IP { get; set; }
        [Category(".Camera")]
        [DefaultValue("Admin")]
        [Description("Camera Server Username")]
        string Online_UserName { get; set; }
        [Description("Camera Server Password")]
        [Category(".Camera")]
        [DefaultValue("123456")]
        string Online_Password { get; set; }
        [Category(".Camera")]
        [Description("Check if Camera is Recording")]
        bool Online_IsRecording { get; }
        [Category(".Camera")]
        [Description("Check if Camera is Connected to Server")]
        bool Online_IsConnected { get; set; }
        [Description("Specify where to Save your Recording File")]
        [Category(".Camera")]
        [DefaultValue("N/A")]
        string Online_VideoSavePath { get; set;}

        [Description("Specify where to Load your Video Playback File")]
        [DefaultValue("N/A")]
        [Category(".Camera")]
        string Offline_VideoPlayPath { get; set; }

        [Category(".Camera")]
        [Description("Specify Camera Mode Operation")]
        [DefaultValue(CameraSyncMode.None)]
        CameraSyncMode CameraSyncMode { get; set; }

        [DefaultValue(CameraMode.Offline)]
        [Category(".Camera")]
        [Description("Specify Camera Mode Operation")]
        CameraMode CameraMode { get; set; }

        [Category(".Camera")]
        [Description("Check if Camera is Playing")]
        bool IsPlaying { get; }
        [DefaultValue("N/A")]
        [Description("Specify where to Save your Capture File")]
        [Category(".Camera")]
        string CapturePath { get; set; }

        /// <summary>
        /// Connect to an online camera and start streaming the input. If failed, please check your connection and check again if the parameters are correct
        /// </summary>
        bool Connect();

        /// <summary>
        /// Disconnect from an online camera and release any resource acquired. If failed, please try again
        /// </summary>
        bool Disconnect();

        /// <summary>
        /// Starting Recording from a Camera. This only works for camera mode: Online, if failed please check the parameters then make sure that the camera is now streaming
        /// </summary>
        bool StartRecord();

        /// <summary>
        /// Stop Recording from a Camera. If success it will return a file from the supplied path. If failed try again
        /// </summary>
        FileInfo StopRecord();

        /// <summary>
        /// Play a recorded video file. This only works for camera mode: Offline, but will be automatically changed to Offline once the function is called. The folder and file is taken from 'Offline_VideoPlayPath' property, make sure you input a valid value and the file is playable. If failed try again
        /// </summary>
        bool Play();

        /// <summary>
        /// Pause the current playing video file. If success the IsPlaying property of a Camera will be false. This only works for camera mode: Offline and the video should be playing. If failed try again
        /// </summary>
        bool Pause();

        /// <summary>
        /// Stop the current playing video file. If success the IsPlaying property of a Camera will be false, and the video frame will go back to beginning. This only works for camera mode: Offline and the video should be playing. If failed try again
        /// </summary>
        bool Stop();

        /// <summary>
        /// Turn on the Audio, in Online and Offline Mode. Make sure the Camera is Connected or In PLAY status and Actually Has Sound Record. If failed try again
        /// </summary>
        bool SoundON();

        /// <summary>
        /// Turn off the Audio, in Online and Offline Mode. Make sure the Camera is Connected or In PLAY status and Actually Has Sound Record. If failed try again
        /// </summary>
        bool SoundOFF();

        /// <summary>
        /// Save the camera's current frame as a picture file under the provided information. If success it will return the file, else if failed try again 
        /// </summary>
        FileInfo Capture(String savePath);

        /// <summary>
        /// Save the camera's current frame as a picture file under the provided path. If success it will return the file, else if failed try again
        /// </summary>
        FileInfo Capture();
    }
    
    /// <summary>
    /// Interaction logic for CameraWPF.xaml
    /// </summary>

    public partial class CameraWPF : System.Windows.Controls.UserControl, ICameraWPF
    {
        /// <summary>
        /// Created once per control instance, in the field initializer. Every property and method
        /// below forwards to this box, which holds all camera state; this control keeps none of its
        /// own.
        /// </summary>
        CameraBox _cambox = new CameraBox();

        /// <summary>
        /// DefaultValue only tells the designer which value to leave unserialized; it never assigns
        /// anything. The real starting value is whatever the camera box holds.
        /// </summary>
        [DefaultValue("192.168.1.1")]
        [Category(".Camera")]
        [Description("Camera Server IP Address")]
        public string Online_IP
        {
            get { return _cambox.Online_IP; }
            set { _cambox.Online_IP = value; }
        }
        [Description("Camera Server Username")]
        [DefaultValue("Admin")]
        [Category(".Camera")]
        public string Online_UserName
        {
            get { return _cambox.Online_UserName; }
            set { _cambox.Online_UserName = value;}
        }
        [Category(".Camera")]
        [DefaultValue("123456")]
        [Description("Camera Server Password")]
        public string Online_Password
        {
            get { return _cambox.Online_Password; }
            set { _cambox.Online_Password = value; }
        }
        /// <summary>
        /// Has no setter here; from this control, recording state changes only through StartRecord
        /// and StopRecord.
        /// </summary>
        [Category(".Camera")]
        [Description("Check if Camera is Recording")]
        public bool Online_IsRecording
        {
            get { return _cambox.Online_IsRecording; }
        }
        /// <summary>
        /// The setter only forwards the flag to the box. Connect and Disconnect are the separate
        /// calls offered for the connection itself.
        /// </summary>
        [Description("Check if Camera is Connected to Server")]
        [Category(".Camera")]
        public bool Online_IsConnected
        {
            get { return _cambox.Online_IsConnected; }
            set { _cambox.Online_IsConnected = value; }
        }
        [Description("Specify where to Save your Recording File")]
        [Category(".Camera")]
        [DefaultValue("N/A")]
        public string Online_VideoSavePath
        {
            get { return _cambox.Online_VideoSavePath; }
            set { _cambox.Online_VideoSavePath = value; }
        }

        [Category(".Camera")]
        [Description("Specify where to Load your Video Playback File")]
        [DefaultValue("N/A")]
        public string Offline_VideoPlayPath
        {
            get { return _cambox.Offline_VideoPlayPath; }
            set { _cambox.Offline_VideoPlayPath = value; }
        }

        [Description("Specify Camera Mode Operation")]
        [DefaultValue(CameraSyncMode.None)]
        [Category(".Camera")]
        public CameraSyncMode CameraSyncMode
        {
            get { return _cambox.CameraSyncMode; }
            set { _cambox.CameraSyncMode = value; }
        }
        [DefaultValue(CameraMode.Offline)]
        [Description("Specify Camera Mode Operation")]
        [Category(".Camera")]
        public CameraMode CameraMode
        {
            get { return _cambox.CameraMode; }
            set { _cambox.CameraMode = value; }
        }
        /// <summary>
        /// Has no setter here; from this control, playback state changes only through Play, Pause
        /// and Stop.
        /// </summary>
        [Description("Check if Camera is Playing")]
        [Category(".Camera")]
        public bool IsPlaying
        {
            get { return _cambox.IsPlaying; }
        }
        [DefaultValue("N/A")]
        [Description("Specify where to Save your Capture File")]
        [Category(".Camera")]
        public string CapturePath
        {
            get { return _cambox.CapturePath; }
            set { _cambox.CapturePath = value;}
        }
        /// <summary>
        /// The result of each call below comes from the box unchanged. This control adds no checks
        /// or retries, so callers must test the returned bool or FileInfo.
        /// </summary>
        public bool Connect()
        {
            return _cambox.Connect();    
        } 
        public bool Disconnect()
        {
            return _cambox.Disconnect();
        }
        public bool StartRecord()
        {
            return _cambox.StartRecord();    
        }
        public FileInfo StopRecord()
        {
            return _cambox.StopRecord();    
        }
        public bool Play() {
            return _cambox.Play(); 
        }  
        public bool Pause() {
            return _cambox.Pause();
        }
        public bool Stop()
        {
            return _cambox.Stop();
        }
        public bool SoundON() {
            return _cambox.SoundON();
        }
        public bool SoundOFF()
        {
            return _cambox.SoundOFF();
        }
        /// <summary>
        /// This overload takes the target path explicitly. The parameterless one below passes no
        /// path, leaving the box to decide where the picture goes.
        /// </summary>
        public FileInfo Capture(string savePath)
        {
            return _cambox.Capture(savePath);
        }
        public FileInfo Capture()
        {
            return _cambox.Capture();
        }
/// <summary>
/// The constructor order matters. InitializeComponent must run first so that formHost exists before
/// the box is attached to it.
/// </summary>
public CameraWPF()
        {
            InitializeComponent();

            // The camera display is a Windows Forms control. It becomes visible in WPF only by
            // being the child of the WindowsFormsHost declared in the XAML.
            this.formHost.Child = _cambox;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// The box is released when the application shuts down, not when this control leaves the
        /// visual tree, since it can be loaded again; the constructor is the only place it is
        /// attached to the host.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            _cambox.Dispose();
        }
    }
}
