using System;
using DatabaseHelper;

namespace UserControlLibrary
{
    /// <summary>
    /// The event clicked in the TreeListView's grid, and the record it belongs to.
    /// </summary>
    public class EventListCellClickEventArgs : EventArgs
    {
        public PRecord SelectedRecord { get; set; }
        public PEvent SelectedEvent { get; set; }
    }
}
