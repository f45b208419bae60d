/*
 * Tests RS232Reader against a socat pseudo-terminal, with a fresh Pty and event list for each
 * test. Reader subscribes the list to the reader's data event. Received pumps the WinForms message
 * loop until the last event's joined fields match a written line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using RS232;
using Xunit;

namespace Tests
{
    public class RS232ReaderTests : IDisposable
    {
        readonly Pty pty = new Pty();
        readonly List<RS232DataReceivedEventArgs> received = new List<RS232DataReceivedEventArgs>();

        public void Dispose()
        {
            pty.Dispose();
        }

        /// <summary>
        /// Opens the reader on the Pty's device at 9600 baud. In these tests the format names the
        /// comma-separated fields in line order.
        /// </summary>
        RS232Reader Reader(string format)
        {
            RS232Reader reader = new RS232Reader(pty.Device, 9600, "nav", format);
            reader.RS232DataReceived += (s, e) => received.Add(e);
            return reader;
        }

        bool Received(string line)
        {
            // Gives up after 5 seconds and returns false, so a lost line fails the assertion
            // instead of hanging the run.
            return WinForms.PumpUntil(() => received.Count > 0 && received.Last().AllFieldsString == line, 5);
        }

        [Fact]
        public void ReadsLinesIntoReadingsUntilClosed()
        {
            RS232Reader reader = Reader("KP,Easting,Northing,CP");
            Assert.True(reader.Open());
            Assert.True(reader.IsOpen);
            pty.Write("12.5,400100.2,6200300.7,-850");
            Assert.True(Received("12.5,400100.2,6200300.7,-850"));
            // A short line updates only its leading fields, so Northing and CP keep 6200300.7 and
            // -850 from the previous line.
            pty.Write("13.0,400200.0");
            Assert.True(Received("13.0,400200.0"));
            DatabaseHelper.PData d = received.Last().Data;
            Assert.Equal(new[] { "13.0", "400200.0", "6200300.7", "-850" }, new[] { d.KP, d.Easting, d.Northing, d.CP });

            Assert.True(reader.Close());
            Assert.False(reader.IsOpen);
            int count = received.Count;
            // After Close, this line must raise no event within 1.5 seconds of pumping, and
            // strAllFields keeps the last line read.
            pty.Write("99,1,1,1");
            WinForms.PumpUntil(() => false, 1.5);
            Assert.Equal(count, received.Count);
            Assert.Equal("13.0,400200.0", reader.strAllFields);
        }

        [Fact]
        public void OpenOnAMissingPortShowsItsMessageAndFails()
        {
            RS232Reader reader = new RS232Reader(pty.Device + "-none", 9600, "nav", "KP");
            using (MessageBoxCloser messages = new MessageBoxCloser())
            {
                Assert.False(reader.Open());
                Assert.False(reader.IsOpen);
                // MessageBoxCloser closes the box, and its single text must name the missing
                // device.
                Assert.Contains("-none", Assert.Single(messages.Texts));
            }
        }

        [Fact]
        public void FormatNamesMapInTheirListedSpellings()
        {
            // Mixed-case names must still fill KP, Easting, Northing and CP, and the fifth field
            // under NORTH must leave Northing at 3.
            RS232Reader reader = Reader("Kp,EASTING,north,cP,NORTH");
            reader.Open();
            pty.Write("1,2,3,4,5");
            Assert.True(Received("1,2,3,4,5"));
            reader.Close();
            DatabaseHelper.PData d = received.Last().Data;
            Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { d.KP, d.Easting, d.Northing, d.CP });
        }

        [Fact]
        public void LogsTheCurrentReadingEverySecondUntilStopped()
        {
            using (TempDb temp = new TempDb())
            {
                RS232Reader reader = Reader("KP,Easting,Northing,CP");
                // Open is not called first, yet the line written next must reach the log, and the
                // argument shows up as RecordID 5.
                reader.StartLogging("5");
                pty.Write("12.5,400100.2,6200300.7,-850");
                Thread.Sleep(2600);
                reader.StopLogging();
                Thread.Sleep(500);
                reader.Close();
                DataTable logged = temp.Select("SELECT RecordID, KP, CP FROM Data");
                // About 2.6 seconds at one row per second gives 2 or 3 rows, depending on when the
                // first tick falls.
                Assert.InRange(logged.Rows.Count, 2, 3);
                Assert.Equal(new object[] { 5, "12.5", "-850" }, logged.Rows[logged.Rows.Count - 1].ItemArray);
                Thread.Sleep(1500);
                // A further 1.5 seconds after StopLogging must add no rows.
                Assert.Equal(logged.Rows.Count, temp.Select("SELECT * FROM Data").Rows.Count);
            }
        }
    }
}
