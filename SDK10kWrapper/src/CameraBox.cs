using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CameraSdk;

namespace SDK10kWrapper
{
    /// <summary>
    /// Numeric values are explicit, so they stay fixed even if members are reordered.
    /// </summary>
    public enum CameraMode
    {
        Online = 0,
        Offline = 1,
    }
    public enum CameraSyncMode
    {
        None = 0,
        Master = 1,
        Slave = 2
    }

    /// <summary>
    /// The camera display: a WinForms control over the camera SDK's viewer, holding all camera
    /// state. A call that can't do its work returns false or null.
    /// </summary>
    public class CameraBox : UserControl
    {
        /// <summary>
        /// Made only outside a designer; null inside one, where every call fails.
        /// </summary>
        CameraViewer viewer;

        public CameraBox()
        {
            Online_IP = "192.168.1.1";
            Online_UserName = "Admin";
            Online_Password = "123456";
            Online_VideoSavePath = "N/A";
            Offline_VideoPlayPath = "N/A";
            CapturePath = "N/A";
            CameraMode = CameraMode.Offline;
            if (!Util.DesignMode)
            {
                viewer = new CameraViewer();
                viewer.Dock = DockStyle.Fill;
                Controls.Add(viewer);
            }
        }

        [DefaultValue("192.168.1.1")]
        public string Online_IP { get; set; }
        [DefaultValue("Admin")]
        public string Online_UserName { get; set; }
        [DefaultValue("123456")]
        public string Online_Password { get; set; }
        public bool Online_IsRecording { get; private set; }
        public bool Online_IsConnected { get; set; }
        [DefaultValue("N/A")]
        public string Online_VideoSavePath { get; set; }
        [DefaultValue("N/A")]
        public string Offline_VideoPlayPath { get; set; }
        public CameraSyncMode CameraSyncMode { get; set; }
        [DefaultValue(CameraMode.Offline)]
        public CameraMode CameraMode { get; set; }
        public bool IsPlaying { get; private set; }
        [DefaultValue("N/A")]
        public string CapturePath { get; set; }

        /// <summary>
        /// Connects to the camera server at Online_IP and shows its picture.
        /// </summary>
        public bool Connect()
        {
            Online_IsConnected = viewer != null && viewer.Connect(Online_IP, Online_UserName, Online_Password);
            return Online_IsConnected;
        }

        public bool Disconnect()
        {
            if (viewer == null)
                return false;
            StopRecord();
            viewer.Disconnect();
            Online_IsConnected = false;
            return true;
        }

        /// <summary>
        /// Records into the file at Online_VideoSavePath; only in Online mode while connected.
        /// </summary>
        public bool StartRecord()
        {
            if (CameraMode != CameraMode.Online || !Online_IsConnected || Online_IsRecording)
                return false;
            Online_IsRecording = viewer.StartRecord(Online_VideoSavePath);
            return Online_IsRecording;
        }

        /// <summary>
        /// Returns the recorded file, or null when nothing was recording.
        /// </summary>
        public FileInfo StopRecord()
        {
            if (!Online_IsRecording)
                return null;
            viewer.StopRecord();
            Online_IsRecording = false;
            return new FileInfo(Online_VideoSavePath);
        }

        /// <summary>
        /// Switches to Offline mode and plays the file at Offline_VideoPlayPath.
        /// </summary>
        public bool Play()
        {
            CameraMode = CameraMode.Offline;
            IsPlaying = viewer != null && viewer.Play(Offline_VideoPlayPath);
            return IsPlaying;
        }

        public bool Pause()
        {
            if (CameraMode != CameraMode.Offline || !IsPlaying)
                return false;
            viewer.Pause();
            IsPlaying = false;
            return true;
        }

        /// <summary>
        /// Stops playing and goes back to the beginning of the file.
        /// </summary>
        public bool Stop()
        {
            if (CameraMode != CameraMode.Offline || !IsPlaying)
                return false;
            viewer.Stop();
            IsPlaying = false;
            return true;
        }

        public bool SoundON()
        {
            if (!Online_IsConnected && !IsPlaying)
                return false;
            viewer.SoundOn();
            return true;
        }

        public bool SoundOFF()
        {
            if (!Online_IsConnected && !IsPlaying)
                return false;
            viewer.SoundOff();
            return true;
        }

        /// <summary>
        /// Saves the current picture as an image file at savePath and returns it.
        /// </summary>
        public new FileInfo Capture(string savePath)
        {
            if (viewer == null || !viewer.SaveImage(savePath))
                return null;
            return new FileInfo(savePath);
        }

        public new FileInfo Capture()
        {
            return Capture(CapturePath);
        }
    }
}
