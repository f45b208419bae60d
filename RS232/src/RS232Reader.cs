/*
 * Reads comma-separated lines from a serial port and keeps the latest value of each named field,
 * with the names taken from a comma-separated format string. Port_DataReceived fills lstDataFields
 * from each line on the port's thread. Once a second timerOpen_Tick turns the fields into a PData
 * and raises RS232DataReceived, and while logging, timerLog_Elapsed stores the same kind of
 * snapshot through DBHelper under RecordID. Open attaches the port handler and starts the event
 * timer, and StartLogging calls it when IsOpen is false. fieldsLock guards the fields shared by
 * the writer and both readers.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Timers;
using DatabaseHelper;

namespace RS232
{
    public class RS232Reader
    {
        public SerialPort Port { get; set; }
        public string StringName { get; set; }

        /// <summary>
        /// Setting the format rebuilds lstDataFields with one field per comma-separated name and
        /// empty values, so values read earlier are lost; "E,N,KP" gives three fields. A null value
        /// throws at Split.
        /// </summary>
        public string StringFormat
        {
            get { return _stringFormat; }
            set
            {
                _stringFormat = value;
                lstDataFields = new List<DataField>();
                string[] arrNames = value.Split(',');
                foreach (string name in arrNames)
                {
                    DataField d = new DataField(name, "");
                    lstDataFields.Add(d);
                }
            }
        }

        /// <summary>
        /// Kept by Open and Close apart from Port.IsOpen; StartLogging checks this flag, not the
        /// port.
        /// </summary>
        public bool IsOpen { get; set; }
        public bool IsLogging { get; set; }
        /// <summary>
        /// Passed to DBHelper.Add with every logged snapshot; StartLogging sets it.
        /// </summary>
        public string RecordID { get; set; }
        /// <summary>
        /// The last line exactly as ReadLine returned it, before splitting.
        /// </summary>
        public string strAllFields { get; private set; }
        public List<DataField> lstDataFields { get; private set; }

        /// <summary>
        /// A Windows Forms timer, so its Tick, and with it RS232DataReceived, runs on the UI
        /// thread; timerLog fires on a thread-pool thread instead.
        /// </summary>
        System.Windows.Forms.Timer timerOpen = new System.Windows.Forms.Timer();
        System.Timers.Timer timerLog = new System.Timers.Timer();
        private string _stringFormat;
        // Held while a line's values are written into the fields and while a reading is made
        // from them, so that a reading never mixes two lines.
        readonly object fieldsLock = new object();

        public RS232Reader()
        {
            Port = new SerialPort();
            StringName = "";
            StringFormat = "";
            IsOpen = false;
            IsLogging = false;
            RecordID = "0";
            strAllFields = "";
            lstDataFields = new List<DataField>();
        }
        public RS232Reader(string portName, int baudRate, string name, string format)
            : this()
        {
            this.Port.PortName = portName;
            this.Port.BaudRate = baudRate;
            this.StringName = name; 
            // Setting the format last builds the field list for this format, which
            // Port_DataReceived indexes by position.
            this.StringFormat = format;
        }


        public event EventHandler<RS232DataReceivedEventArgs> RS232DataReceived;
        protected virtual void OnRS232DataReceived(RS232DataReceivedEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            EventHandler<RS232DataReceivedEventArgs> handler = RS232DataReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// Runs on a serial-port thread, so field values are written here while the timer handlers
        /// read them; fieldsLock keeps the two apart.
        /// </summary>
        public void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serial = (SerialPort)sender;
            if (serial.IsOpen)
            {
                try
                {
                    // ReadLine blocks until a full line has arrived; each event consumes one line.
                    strAllFields = serial.ReadLine(); //full message

                    string[] arrValues = strAllFields.Split(',');
                    string[] arrNames = this.StringFormat.Split(',');
                    // Only as many fields as both the line and the format have are updated: with
                    // format "E,N,KP" and line "1,2", KP keeps its last value; with "1,2,3,4" the
                    // fourth value is dropped.
                    int minLen = arrValues.Length;
                    if (minLen > arrNames.Length)
                    {
                        minLen = arrNames.Length;
                    }
                    lock (fieldsLock)
                    for (int i = 0; i < minLen; i++)
                    {
                        // Names are reassigned from the current format on each line, and values
                        // are paired with them by position.
                        lstDataFields[i].Name = arrNames[i];
                        lstDataFields[i].Value = arrValues[i];
                    }
                }
                catch (Exception ex)
                {
                    // Failures are shown in a message box from this serial-port thread rather than
                    // passed on to the caller.
                    MessageBox.Show(ex.ToString());
                }
            }

        }

        void timerOpen_Tick(object sender, EventArgs e)
        {
            // Raised once a second whether or not a new line arrived, so the same values repeat
            // until the next line changes them.
            RS232DataReceivedEventArgs ee = new RS232DataReceivedEventArgs();
            ee.AllFieldsString = this.strAllFields;
            lock (fieldsLock)
                ee.Data = ToPData(lstDataFields);
            OnRS232DataReceived(ee);
        }

        void timerLog_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A new DBHelper is made per tick; an exception from the snapshot or from Add is
            // swallowed, so that second's record is skipped and the next tick tries again.
            DBHelper db = new DBHelper();
            //add record
            try
            {
                PData data;
                lock (fieldsLock)
                    data = ToPData(lstDataFields);
                db.Add(data, this.RecordID);
            }
            catch (Exception)
            {
            }
        }

        PData ToPData(List<DataField> list)
        {
            PData d = new PData();
            // Names are matched by exact spelling, so with format "E, N" the second name is " N"
            // and sets nothing. Unknown names are ignored, and a later field mapping to the same
            // property overwrites an earlier one. For example, format "E,N,KP" with line
            // "100.5,200.7,3" gives Easting "100.5", Northing "200.7" and KP "3".
            foreach (DataField f in list)
            {
                switch (f.Name)
                {
                    case "KP":
                        d.KP = f.Value;
                        break;
                    case "kP":
                        d.KP = f.Value;
                        break;
                    case "Kp":
                        d.KP = f.Value;
                        break;
                    case "kp":
                        d.KP = f.Value;
                        break;
                    case "Easting":
                        d.Easting = f.Value;
                        break;
                    case "easting":
                        d.Easting = f.Value;
                        break;
                    case "EASTING":
                        d.Easting = f.Value;
                        break;
                    case "East":
                        d.Easting = f.Value;
                        break;
                    case "east":
                        d.Easting = f.Value;
                        break;
                    case "E":
                        d.Easting = f.Value;
                        break;
                    case "e":
                        d.Easting = f.Value;
                        break;
                    case "Northing":
                        d.Northing = f.Value;
                        break;
                    case "northing":
                        d.Northing = f.Value;
                        break;
                    case "NORTHING":
                        d.Northing = f.Value;
                        break;
                    case "North":
                        d.Northing = f.Value;
                        break;
                    case "north":
                        d.Northing = f.Value;
                        break;
                    case "N":
                        d.Northing = f.Value;
                        break;
                    case "n":
                        d.Northing = f.Value;
                        break;
                    case "CP":
                        d.CP = f.Value;
                        break;
                    case "cP":
                        d.CP = f.Value;
                        break;
                    case "cp":
                        d.CP = f.Value;
                        break;
                    case "Cp":
                        d.CP = f.Value;
                        break;
                }
            }
            return d;
        }

        /// <summary>
        /// The handler is removed before it is added, so calling Open twice, or again after a
        /// failed open, leaves it attached once.
        /// </summary>
        public bool Open()
        {
            this.Port.DataReceived -= new SerialDataReceivedEventHandler(Port_DataReceived);
            this.Port.DataReceived += new SerialDataReceivedEventHandler(Port_DataReceived);
            // An already open port is left as it is, and the timer is still started.
            if (!this.Port.IsOpen)
            {
                try
                {
                    this.Port.Open();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    this.IsOpen = false;
                    return false;
                }
            }
            if (this.Port.IsOpen)
            {
                timerOpen.Interval = 1000; //1 s
                // The tick handler is also removed before it is added, so repeated Open calls
                // don't raise the event twice per second.
                timerOpen.Tick -= new EventHandler(timerOpen_Tick);
                timerOpen.Tick += new EventHandler(timerOpen_Tick);
                timerOpen.Start();
            }
            this.IsOpen = true;
            return true;
        }

        public bool Close()
        {
            if (this.Port.IsOpen)
            {
                try
                {
                    // Detaching before closing stops further reads. When the port was not open,
                    // only the timer is stopped below.
                    this.Port.DataReceived -= new SerialDataReceivedEventHandler(Port_DataReceived);
                    this.Port.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    // If closing fails, the reader stays marked open and the event timer keeps
                    // running.
                    this.IsOpen = true;
                    return false;
                }
            }
            // Logging is not stopped here; only StopLogging stops timerLog.
            timerOpen.Stop();
            this.IsOpen = false;
            return true;
        }

        public void StartLogging(string recID)
        {
            // Set before the timer starts, so the first record already uses the new ID.
            this.RecordID = recID;
            if (!this.IsOpen)
            {
                // Logging starts whether or not this open succeeds.
                this.Open();
            }
            timerLog.Interval = 1000; //1 s 
            // Removing before adding keeps a single Elapsed handler when StartLogging is called
            // again; a repeated call then only changes RecordID.
            timerLog.Elapsed -= new ElapsedEventHandler(timerLog_Elapsed);
            timerLog.Elapsed += new ElapsedEventHandler(timerLog_Elapsed);
            timerLog.Start();
            this.IsLogging = true;
        }

        public void StopLogging()
        {
            // Does nothing when not logging, so a second call has no effect.
            if (this.IsLogging)
            {
                timerLog.Stop();
                this.IsLogging = false;
            }
        }


    }
}
