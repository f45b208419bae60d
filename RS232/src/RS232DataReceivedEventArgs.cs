/*
 * Event data carrying one raw serial line and its values mapped into PData.
 */
using System;

namespace RS232
{
    public class RS232DataReceivedEventArgs : EventArgs
    {
        public string AllFieldsString { get; set; }
        public DatabaseHelper.PData Data { get; set; }

        public RS232DataReceivedEventArgs()
        {

        }
    }
}
