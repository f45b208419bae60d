/*
 * Holds one timed reading with KP, Easting, Northing and CP text, which DBHelper writes to and
 * reads from the Data table. The constructors start every text field empty and DataTime at the
 * creation time.
 */
using System;
using System.Windows.Forms;

namespace DatabaseHelper
{
    public class PData
    {
        private DateTime _dataTime;
        private string _KP;
        private string _easting;
        private string _northing;
        private string _CP;

        public DateTime DataTime
        {
            get { return _dataTime; }
            set { _dataTime = value; }
        }
        public string KP
        {
            get { return _KP; }
            set { _KP = value; }
        }
        public string Easting
        {
            get { return _easting; }
            set { _easting = value; }
        }
        public string Northing
        {
            get { return _northing; }
            set { _northing = value; }
        }
        public string CP
        {
            get { return _CP; }
            set { _CP = value; }
        }
        public PData()
        {
            this.DataTime = DateTime.Now;
            this.KP = "";
            this.Easting = "";
            this.Northing = "";
            this.CP = "";
        }
        public PData(string kp, string east, string north, string cp)
            :this()
        {
            this.KP = kp;
            this.Easting = east;
            this.Northing = north;
            this.CP = cp;
        }
        /// <summary>
        /// Shows each value on its own line in a message box.
        /// </summary>
        public void Disp()
        {
            MessageBox.Show(
                DataTime.ToString() + "\n" +
                KP + "\n" +
                Easting + "\n" +
                Northing + "\n" +
                CP + "\n"
                );
        }
        /// <summary>
        /// Copies only the three position fields; the event's time, description and comments keep
        /// PEvent's defaults.
        /// </summary>
        public PEvent ToPEvent()
        {
            PEvent pe = new PEvent();
            pe.KP = KP;
            pe.Easting = Easting;
            pe.Northing = Northing;
            return pe;
        }
    }
}
