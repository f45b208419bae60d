/*
 * Holds one event with its time, description, comments and position text. DBHelper inserts it into
 * the Events table and reads it back from there, and PData.ToPEvent builds one from a reading's
 * position. Every property is a plain get and set over its field, with no checks.
 */
using System;

namespace DatabaseHelper
{
    public class PEvent
    {
        DateTime _eventTime;
        string _description;
        string _generalComment;
        string _comment;
        string _KP;
        string _easting;
        string _northing;
        
        public DateTime EventTime
        {
            get
            {
                return _eventTime;
            }
            set
            {
                _eventTime = value;
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        public string GeneralComment
        {
            get
            {
                return _generalComment;
            }
            set
            {
                _generalComment = value;
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        public string KP
        {
            get
            {
                return _KP;
            }
            set
            {
                _KP = value;
            }
        }

        public string Easting
        {
            get
            {
                return _easting;
            }
            set
            {
                _easting = value;
            }
        }

        public string Northing
        {
            get
            {
                return _northing;
            }
            set
            {
                _northing = value;
            }
        }

        /// <summary>
        /// Starts every text field as an empty string and EventTime at the creation time, so no
        /// property is null until a caller sets one.
        /// </summary>
        public PEvent()
        {
            this.EventTime= DateTime.Now;
            this.Description = "";
            this.GeneralComment = "";
            this.Comment = "";
            this.KP = "";
            this.Easting = "";
            this.Northing = "";
        }

        /// <summary>
        /// EventTime is not a parameter here, so it keeps the creation time set by the default
        /// constructor.
        /// </summary>
        public PEvent(string des, string gen, string com, string kp, string eas, string nor)
            : this()
        {
            this.Description = des;
            this.GeneralComment = gen;
            this.Comment = com;
            this.KP = kp;
            this.Easting = eas;
            this.Northing = nor;
        }
    }
}
