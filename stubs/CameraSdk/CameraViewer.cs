// Stand-in for the camera maker's SDK viewer control, which can't be had: with no camera and no
// network, it connects to any non-empty address and shows a picture of its own saying what it
// shows; it records into a file by writing the file, plays only files that exist, and saves its
// surface as an image. Only what CameraBox calls.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CameraSdk
{
    public class CameraViewer : Control
    {
        string showing = "No signal";
        string playFile;
        StreamWriter recording;

        public bool SoundEnabled { get; private set; }

        public bool Connect(string address, string user, string password)
        {
            if (string.IsNullOrEmpty(address))
                return false;
            Show("Live: " + user + "@" + address);
            return true;
        }

        public void Disconnect()
        {
            StopRecord();
            Show("No signal");
        }

        /// <summary>
        /// Writes the recording's file: the source it shows and when recording started and stopped.
        /// </summary>
        public bool StartRecord(string file)
        {
            try
            {
                recording = new StreamWriter(file);
            }
            catch (Exception)
            {
                return false;
            }
            recording.WriteLine(showing + ", recorded from " + DateTime.Now.ToString("o"));
            return true;
        }

        public void StopRecord()
        {
            if (recording == null)
                return;
            recording.WriteLine("to " + DateTime.Now.ToString("o"));
            recording.Dispose();
            recording = null;
        }

        /// <summary>
        /// Plays file, or resumes it where it was paused; refuses a file that isn't there.
        /// </summary>
        public bool Play(string file)
        {
            if (!File.Exists(file))
                return false;
            playFile = file;
            Show("Playing: " + file);
            return true;
        }

        public void Pause()
        {
            Show("Paused: " + playFile);
        }

        public void Stop()
        {
            Show("Stopped at the beginning: " + playFile);
        }

        public void SoundOn()
        {
            SoundEnabled = true;
        }

        public void SoundOff()
        {
            SoundEnabled = false;
        }

        /// <summary>
        /// Saves what the viewer shows as an image file at path.
        /// </summary>
        public bool SaveImage(string path)
        {
            try
            {
                using (Bitmap picture = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
                {
                    using (Graphics g = Graphics.FromImage(picture))
                        Draw(g);
                    picture.Save(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        void Show(string text)
        {
            showing = text;
            Invalidate();
        }

        void Draw(Graphics g)
        {
            g.Clear(Color.Black);
            g.DrawString(showing, Font, Brushes.White, 4, 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                StopRecord();
            base.Dispose(disposing);
        }
    }
}
