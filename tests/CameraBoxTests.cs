/*
 * Tests CameraBox's connection, recording, playback, sound and capture on a form that is actually
 * shown. xUnit makes a new instance for each test. The constructor creates a randomly named
 * temporary folder, hosts the box on the form and sets an online address. Dispose closes the form
 * and deletes the folder with everything the test wrote into it, so files written by one test are
 * not left behind for the next.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SDK10kWrapper;
using Xunit;

namespace Tests
{
    public class CameraBoxTests : IDisposable
    {
        readonly Form form = new Form();
        readonly CameraBox box = new CameraBox();
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CameraBoxTests()
        {
            Directory.CreateDirectory(folder);
            form.Controls.Add(box);
            form.Show();
            // Lets the shown form process its pending messages so the box is created and sized
            // before a test uses it.
            Application.DoEvents();
            box.Online_IP = "127.0.0.1";
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ConnectAndDisconnect()
        {
            Assert.True(box.Connect());
            Assert.True(box.Online_IsConnected);
            Assert.True(box.Disconnect());
            Assert.False(box.Online_IsConnected);
        }

        [Fact]
        public void RecordReturnsTheSavedFile()
        {
            box.Online_VideoSavePath = Path.Combine(folder, "rec.avi");
            // Recording needs both online mode and a connection, as
            // RecordNeedsOnlineModeAndAConnection checks from the other side.
            box.CameraMode = CameraMode.Online;
            box.Connect();
            Assert.True(box.StartRecord());
            Assert.True(box.Online_IsRecording);
            // StopRecord returns the file it saved, which must be the configured save path and
            // must exist.
            FileInfo file = box.StopRecord();
            Assert.Equal(box.Online_VideoSavePath, file.FullName);
            Assert.True(file.Exists);
            Assert.False(box.Online_IsRecording);
        }

        [Fact]
        public void RecordNeedsOnlineModeAndAConnection()
        {
            box.Online_VideoSavePath = Path.Combine(folder, "rec.avi");
            box.Connect();
            // The box has only been connected, not switched to online mode, so recording is
            // refused.
            Assert.False(box.StartRecord());
            box.Disconnect();
            box.CameraMode = CameraMode.Online;
            Assert.False(box.StartRecord());
            // With nothing recording, StopRecord returns null rather than a file.
            Assert.Null(box.StopRecord());
        }

        [Fact]
        public void PlayPauseAndStop()
        {
            box.Offline_VideoPlayPath = Path.Combine(folder, "video.avi");
            // Play refuses a file that does not exist, so a small placeholder file is written
            // first.
            File.WriteAllText(box.Offline_VideoPlayPath, "video");
            box.CameraMode = CameraMode.Online;
            Assert.True(box.Play());
            Assert.True(box.IsPlaying);
            // Starting playback switches the box from online to offline mode.
            Assert.Equal(CameraMode.Offline, box.CameraMode);
            Assert.True(box.Pause());
            Assert.False(box.IsPlaying);
            // Stop succeeds only while playing; after Pause it reports false.
            Assert.False(box.Stop());
            box.Play();
            Assert.True(box.Stop());
            Assert.False(box.IsPlaying);
        }

        [Fact]
        public void PlayOfAMissingFileFails()
        {
            box.Offline_VideoPlayPath = Path.Combine(folder, "missing.avi");
            Assert.False(box.Play());
            Assert.False(box.IsPlaying);
        }

        [Fact]
        public void SoundOnlyWhileConnectedOrPlaying()
        {
            // Sound cannot be turned on before the box is connected or playing.
            Assert.False(box.SoundON());
            box.Connect();
            Assert.True(box.SoundON());
            Assert.True(box.SoundOFF());
        }

        [Fact]
        public void CaptureToAPathAndToCapturePath()
        {
            box.Connect();
            box.CapturePath = Path.Combine(folder, "default.png");
            // Both Capture overloads save an image the size of the box's client area; the second
            // one, with no path, writes to CapturePath.
            foreach (FileInfo file in new[] { box.Capture(Path.Combine(folder, "given.png")), box.Capture() })
            {
                using (Bitmap picture = new Bitmap(file.FullName))
                    Assert.Equal(box.ClientSize, picture.Size);
            }
            Assert.True(File.Exists(box.CapturePath));
        }
    }
}
