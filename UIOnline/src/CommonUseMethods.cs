/*
 * Fills WinForms combo boxes and list views from the Projects, Pipelines and Records tables, and
 * looks up numeric IDs by name. Each method creates a new DBHelper, sets its Query, calls Fill for
 * a DataTable, then clears the target control before adding one item per row. The IDs returned by
 * the Find methods match the integer filters taken by the pipeline and record loaders.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using DatabaseHelper;

namespace UI.Online
{
    public class CommonUseMethods
    {
        public CommonUseMethods()
        {

        }

        /// <summary>
        /// Replaces the combo box items with each ProjectName in row order; an empty table leaves
        /// the box empty.
        /// </summary>
        public void LoadProjectList(ref ComboBox cbb)
        {
            DBHelper db = new DBHelper();
            db.Query = "SELECT ProjectName FROM Projects";
            DataTable result = db.Fill();
            cbb.Items.Clear();
            foreach (DataRow row in result.Rows)
            {
                string projectName = row["ProjectName"].ToString();
                cbb.Items.Add(projectName);
            }
        }

        public int FindProjectId(string name)
        {
            DBHelper db = new DBHelper();
            // Doubling single quotes keeps a name such as Reef's End inside the literal as
            // 'Reef''s End'; a null name is searched as an empty string.
            db.Query = "SELECT ProjectID FROM Projects WHERE ProjectName = '" + (name ?? "").Replace("'", "''") + "'";
            DataTable dt = db.Fill();
            // Uses only the first matching row; with no match, Rows[0] throws, and the cast
            // requires an int column.
            return (int)dt.Rows[0]["ProjectID"];
        }
        
        public int FindPipelineId(string name)
        {
            DBHelper db = new DBHelper();
            db.Query = "SELECT PipelineID FROM Pipelines WHERE PipelineName = '" + (name ?? "").Replace("'", "''") + "'";
            DataTable dt = db.Fill();
            // Behaves like the project lookup: first row only, and it throws when no pipeline has
            // that name.
            return (int)dt.Rows[0]["PipelineID"];
        }
        
        public void LoadProjectList(ref ListView lv)
        {
            DBHelper db = new DBHelper();
            db.Query = "SELECT * FROM Projects";
            DataTable result = db.Fill();
            lv.Items.Clear();
            foreach (DataRow row in result.Rows)
            {
                string name = row["ProjectName"].ToString();
                string location = row["Location"].ToString();
                string sumary = row["ProjectSummary"].ToString();
                // The name is the item text; location and summary fill the second and third
                // columns, so column order matters.
                ListViewItem lvi = new ListViewItem(name);
                lvi.SubItems.Add(location);
                lvi.SubItems.Add(sumary);
                lv.Items.Add(lvi);
            }
        }

        public void LoadPipelineList(ref ListView lv, int projectId)
        {
            DBHelper db = new DBHelper();
            db.Query = "SELECT * FROM Pipelines WHERE ProjectID = " + projectId;
            DataTable result = db.Fill();
            lv.Items.Clear();
            foreach (DataRow row in result.Rows)
            {
                string name = row["PipelineName"].ToString();
                string sumary = row["PipelineSummary"].ToString();
                ListViewItem lvi = new ListViewItem(name);
                lvi.SubItems.Add(sumary);
                lv.Items.Add(lvi);
            }
        }

        public void LoadRecordList(ref ListView lv, int pipelineId)
        {
            DBHelper db = new DBHelper();
            db.Query = "SELECT * FROM Records WHERE PipelineID = " + pipelineId;
            DataTable result = db.Fill();
            lv.Items.Clear();
            foreach (DataRow row in result.Rows)
            {
                string tStart = row["TimeStart"].ToString();
                string tEnd = row["TimeEnd"].ToString();
                string kStart = row["KPStart"].ToString();
                string kEnd = row["KPEnd"].ToString();
                // Columns run start time, end time, KP start, KP end; a DBNull cell shows as empty
                // text through ToString.
                ListViewItem lvi = new ListViewItem(tStart);
                lvi.SubItems.Add(tEnd);
                lvi.SubItems.Add(kStart);
                lvi.SubItems.Add(kEnd);
                lv.Items.Add(lvi);
            }
        }
    }
}
