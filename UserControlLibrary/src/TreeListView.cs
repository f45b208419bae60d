using DatabaseHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace UserControlLibrary
{
    public partial class TreeListView : UserControl
    {
        //declarations
        private DBHelper dh = new DBHelper();
        private BindingSource bds = new BindingSource();
        private DataTable dt = new DataTable();
        private List<string> lstRecord = new List<string>();
        private int treeLevel;
        private bool bCellClickEnabled;
        private bool bCheckbox;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListView"/> class with the default treelevel = 2, No Checkbox = false, and CellClickEnabled= false.
        /// </summary>
        public TreeListView() : this(2, false, false)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListView"/> class.
        /// </summary>
        /// <param name="level"> To Display Records:    0.Client only  1.Client and Pipeline         2. Client, Pipeline and Records     3. Client, Pipeline, and Records including Events</param>
        /// <param name="bWithCB"></param>
        /// <param name="bCellClickEnabled"></param>
        public TreeListView(int level,bool bWithCB,bool bCellClickEnabled)
        {
            // This call is required by the designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call.
            this.treeLevel = level;
            // The checkbox setting takes effect only when the tree is built at Load or on refresh.
            this.bCheckbox = bWithCB;
            this.bCellClickEnabled = bCellClickEnabled;
        }

        #region Public Methods
        /// <summary>
        /// Refreshes the tree listview.
        /// </summary>
        /// <param name="recID">The Record ID.</param>
        /// <remarks>
        /// The parameter <see cref="recID"/> to refresh is used in order to view All events or only to the particular recordID.
        /// </remarks>
        public void RefreshTLV(string recID)
        {
            // The grid is filled with the given record's events before the tree is rebuilt, and
            // checking nodes later replaces that grid content.
            BuildDGV(recID);
            BuildTV();

            // Checkboxes are reapplied on every refresh, so a change to WithCheckbox shows only
            // after the next refresh or Load.
            tv.CheckBoxes = bCheckbox;
            tv.ExpandAll();
        }

        /// <summary>
        /// Refreshes the tree listview.(No RecordID input)
        /// </summary>
        public void RefreshTLV()
        {
            dh.Query = "SELECT * FROM Events WHERE RecordID = 0";
            dt = dh.Fill();
            bds.DataSource = dt;
            dgv.DataSource = bds;
            BuildTV();


            tv.CheckBoxes = bCheckbox;
            tv.ExpandAll();

        }
        /// <summary>
        /// Updates the table with the selected dates in the datagridview control
        /// </summary>
        public void UpdateDB()
        {
            // dt holds only the rows last loaded into the grid, so only those rows, including rows
            // deleted from the grid, are written back.
            dh.Query = "SELECT * FROM Events";
            dh.Update(dt);

        }

        /// <summary>
        /// Adds an event to the db with specified RecordID within dh class.
        /// </summary>
        /// <param name="evnt"></param>
        /// <param name="recID"></param>
        public void AddEvent(PEvent evnt, string recID)
        {
            dh.Add(evnt,recID);
            BuildDGV(recID);
        }

        /// <summary>
        /// Deletes the selected rows in the event listview control.
        /// </summary>
        public void DeleteEvents()
        {
            //remove from dt
            foreach (DataGridViewRow r in dgv.SelectedRows)
            {
                // Removed through the binding so that the row is deleted from dt too. Each removal
                // raises dgv_RowsRemoved, which already calls UpdateDB. The call after the loop
                // writes once more with the final state.
                bds.Remove(r.DataBoundItem);
            }
            //sync this with the dt 
            UpdateDB();
        }

        /// <summary>
        /// Creates a new record and update the listview content
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="pipID"></param>
        /// <returns>Returns the recordID associated to the record</returns>
        public int AddRecord(PRecord rec, string pipID)
        {
            int recID = dh.Add(rec, pipID);
            // After adding, the view shows only the events of the new record.
            RefreshTLV(recID.ToString());
            return recID;
        }

        /// <summary>
        /// Updates the record and returns the recordID.
        /// </summary>
        /// <param name="recId"></param>
        /// <param name="rec"></param>
        /// <param name="pipID"></param>
        /// <returns>the recordid associated with the record.</returns>
        public int UpdateRecord(int recId, PRecord rec, string pipID)
        {
            int recordID = dh.Update(recId,rec,pipID);
            // The view is refreshed with the id returned by dh rather than the one passed in.
            RefreshTLV(recordID.ToString());
            return recordID;
        }
        /// <summary>
        /// Exports all the data from the tlv to excel
        /// </summary>
        public void ExportToExcel()
        {
            Microsoft.Office.Interop.Excel.Application xlApp;
            Microsoft.Office.Interop.Excel.Workbook xlWorkBook;
            Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet = null;

            xlApp = new Microsoft.Office.Interop.Excel.Application();
            xlWorkBook = xlApp.Workbooks.Add(Type.Missing);
            // Excel is shown before filling and is left open afterwards. The workbook is handed to
            // the user rather than saved.
            xlApp.Visible = true;

            //set up the sheet
            try
            {
                xlWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)xlWorkBook.Sheets["Sheet1"];
                // The active sheet replaces the one looked up by name, so the name lookup only has
                // to succeed without throwing.
                xlWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)xlWorkBook.ActiveSheet;
                xlWorkSheet.Name = "Exported from DORLEZO Softwares";

                //headers
                for (int j = 1; j < dgv.Columns.Count + 1; j++)
                {
                    // Excel cells are 1-based. Row 1 holds the headers and data starts at row 2,
                    // so grid row i goes to sheet row i + 2.
                    xlWorkSheet.Cells[1, j] = dgv.Columns[j - 1].HeaderText;
                }

                // The last grid row is skipped because it is the new-row placeholder when the grid
                // allows adding rows.
                for (int i = 0; i < dgv.Rows.Count - 1; i++)
                {
                    for (int j = 0; j < dgv.Columns.Count; j++)
                    {
                        xlWorkSheet.Cells[i + 2, j + 1] = dgv.Rows[i].Cells[j].Value.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        

        #endregion
        #region Private Members
        /// <summary>
        /// Builds the DGV without the recID parameter hence all the up to date events in the db is returned.
        /// </summary>
        private void BuildDGV()
        {
            dh.Query = "SELECT * FROM Events";
          
            dt = dh.Fill();
            bds.DataSource = dt;
            dgv.DataSource = bds;

        }
        /// <summary>
        /// Builds the DGV control from the dt datatable.
        /// </summary>
        private void BuildDGV(string recID)
        {
            int recordID;
            // A failed parse leaves recordID at 0, so a bad or empty recID gives the same RecordID
            // = 0 query that RefreshTLV() and Load use.
            int.TryParse(recID, out recordID);
            dh.Query = "SELECT * FROM Events WHERE RecordID = " + recordID;
            dt = dh.Fill();
            bds.DataSource = dt;
            dgv.DataSource = bds;

        }

        /// <summary>
        /// Builds the TV control from the database tables.
        /// </summary>
        private void BuildTV()
        {
            tv.Nodes.Clear();
            // Only levels 0 to 3 build a tree. Any other value leaves the tree cleared and shows a
            // message.
            if (treeLevel > -1 && treeLevel < 4)
            {
                string  strC = "SELECT ProjectID, ProjectName FROM Projects";

                dh.Query = strC;
                //project
                DataTable dtClient = dh.Fill();

                for (int i = 0; i < dtClient.Rows.Count; i++)
                {
                    string strClientname = dtClient.Rows[i]["ProjectName"].ToString();
                    tv.Nodes.Add(strClientname);

                    if (treeLevel > 0)
                    {
                        //pipeline
                        string strP = "SELECT PipelineID, PipelineName FROM Pipelines WHERE ProjectID=" + dtClient.Rows[i].ItemArray[0].ToString();
                        dh.Query = strP;
                        DataTable dtPipelines = dh.Fill();
                        for (int j = 0; j < dtPipelines.Rows.Count; j++)
                        {   //pipelines name
                            string strPipelinename = dtPipelines.Rows[j].ItemArray[1].ToString();
                            // The index i matches the project row because the nodes were cleared
                            // above and are added in the same order as the rows. The same holds
                            // for j and k below.
                            tv.Nodes[i].Nodes.Add(strPipelinename);

                            if (treeLevel > 1)
                            {
                                //records
                                string strR = "SELECT RecordID, KPStart, KPEnd, TimeStart FROM Records WHERE PipelineID=" + dtPipelines.Rows[j].ItemArray[0].ToString();
                                dh.Query = strR;
                                DataTable dtRecords = dh.Fill();
                                for (int k = 0; k < dtRecords.Rows.Count; k++)
                                {   //record name
                                    string strRname = "KP " + dtRecords.Rows[k]["KPStart"].ToString()  + " - KP " + dtRecords.Rows[k]["KPEnd"].ToString()
                                    + " @ " +  dtRecords.Rows[k]["TimeStart"].ToString() + " REC#" + dtRecords.Rows[k]["RecordID"].ToString();
                                    tv.Nodes[i].Nodes[j].Nodes.Add(strRname);
                                    if (treeLevel > 2)
                                    {   //event 
                                        string strE = "SELECT Description FROM Events WHERE RecordID=" + dtRecords.Rows[k].ItemArray[0].ToString();
                                        dh.Query = strE;
                                        DataTable dtEvents = dh.Fill();
                                        for (int l = 0; l < dtEvents.Rows.Count; l++)
                                        {
                                            string strEname = dtEvents.Rows[l].ItemArray[0].ToString();
                                            tv.Nodes[i].Nodes[j].Nodes[k].Nodes.Add(strEname);
                                        }
                                    }

                                }
                            }
                        }

                    }
                }
            }
            else
            {
                MessageBox.Show("Tree level must be between 0 and 3.");
            }
         
        }

        /// <summary>
        /// Checks/Unchecks all child nodes associated with the node.
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="nodeChecked"></param>
        private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildsNodes method recursively.
                    CheckAllChildNodes(node, nodeChecked);
                }
            }
        }

        /// <summary>
        /// Used if CheckBox == true on the tv controls.  the checked records will be parsed into a List of strings
        /// in which the recordselected can be found.
        /// </summary>
        /// <param name="treeNode"></param>
        private void FindAllCheckedRecords(TreeNode treeNode)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the FindAllCheckedRecords method recursively.
                    FindAllCheckedRecords(node);
                }
                // Record nodes are recognised by their depth (project, pipeline, record) and the
                // "KP" prefix that BuildTV gives their text, so an event named "KP..." is no record.
                if (node.Checked == true && node.Level == 2 && node.Text.StartsWith("KP"))
                {
                    lstRecord.Add(node.Text);
                }
            }
        }

        /// <summary>
        /// Display the records selected in the tv. used if tv controls has checkbox 
        /// </summary>
        private void DisplaySelectedEvents()
        {
            //build the string first
            foreach (TreeNode node in tv.Nodes)
            {
                FindAllCheckedRecords(node);
            }
            //deconstruct the string
            string strRec = "";

            foreach (string strTemp in lstRecord)
            {
                // This relies on the record node text built in BuildTV ending in "REC#<id>". For
                // example, "KP 1 - KP 2 @ 08:00 REC#15" gives "15", and two checked records build
                // "15,16," before the trailing comma is trimmed.
                string strLastWord = strTemp.Substring(strTemp.IndexOf("REC#") + 4);
                strRec = strRec + strLastWord + ",";
            }

            // When no record is checked, the grid falls back to the RecordID = 0 query instead of
            // an empty IN (), which would not be valid SQL.
            if (strRec != "")
            {
                dh.Query = "SELECT * FROM Events WHERE RecordID IN (" + strRec.TrimEnd(',') + ")";
                dt = dh.Fill();
                bds.DataSource = dt;
                dgv.DataSource = bds;
              
                // lstRecord is a field, so it has to be emptied after each use. Otherwise records
                // from an earlier check would stay in the next IN list.
                lstRecord.Clear();
                
            }
            else
            {
                dh.Query = "SELECT * FROM Events WHERE RecordID = 0";
                dt = dh.Fill();
                bds.DataSource = dt;
                dgv.DataSource = bds;

            }

         
        }


        #endregion
        #region Events
        public event EventHandler<EventListCellClickEventArgs> EventListCellClick;
        protected virtual void OnEventListCellClick(EventListCellClickEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave it null.
            EventHandler<EventListCellClickEventArgs> handler = EventListCellClick;

            if (handler != null)
            {
                handler(this,e);
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the tree data display level.
        /// </summary>
        /// <value>(0,1,2,3).
        /// 0.Client only  1.Client and Pipeline   2. Client, Pipeline and Records 3. Client, Pipeline, and Records including Events</value>
        public int TreeLevel { get { return treeLevel; } set { treeLevel = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [cell click enabled] to dgv.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [cell click enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool CellClickEnabled { get { return bCellClickEnabled; } set { bCellClickEnabled = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [with checkbox].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [with checkbox]; otherwise, <c>false</c>.
        /// </value>
        public bool WithCheckbox { get { return bCheckbox; } set { bCheckbox = value; } }
        #endregion

        #region Events

        private void node_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // This runs on every AfterCheck, including each child checked in code by
            // CheckAllChildNodes, so the grid is re-queried once per node that changes.
            DisplaySelectedEvents();
            // Checks made in code arrive with Action Unknown. Only a user check cascades to
            // children, which keeps each child's own AfterCheck from starting another cascade.
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    /* Calls the CheckAllChildNodes method, passing in the current 
                    Checked value of the TreeNode whose checked state changed. */
                    this.CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
        }

        private void dgv_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            UpdateDB();
        }


        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            EventListCellClickEventArgs eventlistArgs = new EventListCellClickEventArgs();

            // With only the placeholder row present there is no event to report, so more than one
            // row is required. A click on the placeholder row, or on the new row it has started and
            // not yet added to the table, reports nothing either.
            if (dgv.Rows.Count > 1 && !dgv.CurrentRow.IsNewRow && !((DataRowView)dgv.CurrentRow.DataBoundItem).IsNew)
            {
                DataGridViewRow r = dgv.CurrentRow;
                int recID = int.Parse (r.Cells["RecordID"].Value.ToString());
                eventlistArgs.SelectedRecord = this.dh.FindRecord(recID);
                eventlistArgs.SelectedEvent = new PEvent();
                eventlistArgs.SelectedEvent.EventTime = DateTime.Parse(r.Cells["EventTime"].Value.ToString());
                eventlistArgs.SelectedEvent.Description = r.Cells["Description"].Value.ToString();
                eventlistArgs.SelectedEvent.GeneralComment = r.Cells["GeneralComment"].Value.ToString();
                eventlistArgs.SelectedEvent.Comment = r.Cells["Comment"].Value.ToString();
                eventlistArgs.SelectedEvent.KP = r.Cells["KP"].Value.ToString();
                eventlistArgs.SelectedEvent.Easting = r.Cells["Easting"].Value.ToString();
                eventlistArgs.SelectedEvent.Northing = r.Cells["Northing"].Value.ToString();

                OnEventListCellClick(eventlistArgs);
            }
        

        }

        private void TreeListView_Load(object sender, EventArgs e)
        {
            #region Designer Section
            //Designer Section

            if (this.DesignMode) return;
            //Run Section
            #endregion

            this.dh = new DBHelper();
            // Load replaces the instances created by the field initialisers, so any data bound
            // before Load is discarded.
            this.bds = new BindingSource();
            this.dt = new DataTable();
            //cell click
            if (CellClickEnabled == true)
            {
               // The handler is attached only here, so setting CellClickEnabled after Load has no
               // effect on clicks.
               this.dgv.CellClick +=new DataGridViewCellEventHandler( dgv_CellClick);
            }

            // The grid starts with RecordID = 0 rows rather than all events, and checking records
            // in the tree fills it.
            dh.Query = "SELECT * FROM Events WHERE RecordID = 0";
            dt = dh.Fill();
            bds.DataSource = dt;
            dgv.DataSource = bds;
            BuildTV();

            tv.CheckBoxes = bCheckbox;
            tv.ExpandAll();


        }
        #endregion



    }
}
