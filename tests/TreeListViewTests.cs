/*
 * Tests TreeListView hosted on a form over a fresh TempDb seeded with project Alpha, pipelines L1
 * and L2, records 1 and 2, and events Anode and Debris. Show builds the control and takes its
 * first two child controls as the TreeView and DataGridView. Tree flattens nodes into lines
 * indented one space per depth, and Grid reads one column from the grid's bound rows. Results are
 * checked in the tree, the grid and the Events table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DatabaseHelper;
using UserControlLibrary;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class TreeListViewTests : IDisposable
    {
        readonly TempDb temp = new TempDb();
        readonly Form form = new Form();
        TreeListView tlv;
        TreeView tv;
        DataGridView dgv;
        /// <summary>
        /// Start time of each seeded record, in the current culture's default format, as record
        /// node labels show it.
        /// </summary>
        static readonly string time = new DateTime(2026, 1, 2, 8, 0, 0).ToString();

        public TreeListViewTests()
        {
            temp.Seed();
        }

        public void Dispose()
        {
            // The form goes first; TempDb's Dispose then fails the test if any message box text is
            // left in Messages.
            form.Dispose();
            temp.Dispose();
        }

        void Show(int level, bool checkboxes, bool cellClicks)
        {
            tlv = new TreeListView(level, checkboxes, cellClicks);
            form.Controls.Add(tlv);
            form.Show();
            Application.DoEvents();
            tv = (TreeView)tlv.Controls[0];
            dgv = (DataGridView)tlv.Controls[1];
        }

        List<string> Tree()
        {
            List<string> lines = new List<string>();
            Action<TreeNodeCollection, string> walk = null;
            walk = (nodes, indent) => { foreach (TreeNode n in nodes) { lines.Add(indent + n.Text); walk(n.Nodes, indent + " "); } };
            walk(tv.Nodes, "");
            return lines;
        }

        List<string> Grid(string column)
        {
            // Mono's grid may hold a pending new row, detached from the table, beside its placeholder.
            return dgv.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as DataRowView)
                .Where(v => v != null && v.Row.RowState != DataRowState.Detached).Select(v => v[column].ToString()).ToList();
        }

        /// <summary>
        /// First record under pipeline index 0 (L1) or 1 (L2) of the single project.
        /// </summary>
        TreeNode RecordNode(int pipeline)
        {
            return tv.Nodes[0].Nodes[pipeline].Nodes[0];
        }

        [Fact]
        public void TreeDownToTheLevelSet()
        {
            Show(3, false, false);
            // Record labels read KP start, then KP end, then start time and id. TempDb.AddRecord
            // always sets the end to 2.0, so record 2 reads KP 3.0 - KP 2.0.
            Assert.Equal(new[] { "Alpha", " L1", "  KP 1.0 - KP 2.0 @ " + time + " REC#1", "   Anode",
                " L2", "  KP 3.0 - KP 2.0 @ " + time + " REC#2", "   Debris" }, Tree());
            // Lowering the level and refreshing drops records and events, leaving the project and
            // its pipelines.
            tlv.TreeLevel = 1;
            tlv.RefreshTLV();
            Assert.Equal(new[] { "Alpha", " L1", " L2" }, Tree());
        }

        [Fact]
        public void LevelOutOfRangeShowsMessageAndEmptyTree()
        {
            Show(4, false, false);
            Assert.Equal(new[] { "Tree level must be between 0 and 3." }, temp.Messages.Texts);
            // Cleared so TempDb's Dispose does not count the expected message as a failure.
            temp.Messages.Texts.Clear();
            Assert.Empty(tv.Nodes);
        }

        [Fact]
        public void CheckedRecordsShowTheirEvents()
        {
            Show(3, true, false);
            Assert.True(tv.CheckBoxes);
            // Checking a record node adds its events to the grid, and unchecking removes them.
            RecordNode(0).Checked = true;
            Assert.Equal(new[] { "Anode" }, Grid("Description"));
            RecordNode(1).Checked = true;
            Assert.Equal(new[] { "Anode", "Debris" }, Grid("Description"));
            RecordNode(0).Checked = false;
            RecordNode(1).Checked = false;
            Assert.Empty(Grid("Description"));
        }

        [Fact]
        public void CheckedEventNodeIsNoRecord()
        {
            // An event whose text starts with "KP", like a record label. It becomes record 1's
            // second child node, after Anode.
            temp.Db.Add(new PEvent("KP 1.2 marker", "", "", "", "", ""), "1");
            Show(3, true, false);
            RecordNode(0).Nodes[1].Checked = true;
            RecordNode(0).Checked = true;
            // The grid ends with record 1's two events, each once, so the checked event node adds
            // no rows of its own.
            Assert.Equal(new[] { "Anode", "KP 1.2 marker" }, Grid("Description"));
        }

        [Fact]
        public void CheckingAProjectChecksItsChildren()
        {
            Show(2, true, false);
            tv.SelectedNode = tv.Nodes[0];
            // Space on the selected project node, sent through the protected OnKeyDown, must check
            // nodes down to the records, so both records' events load.
            WinForms.Raise(tv, "OnKeyDown", new KeyEventArgs(Keys.Space));
            Assert.True(RecordNode(1).Checked);
            Assert.Equal(new[] { "Anode", "Debris" }, Grid("Description"));
        }

        [Fact]
        public void RefreshAddAndUpdate()
        {
            Show(2, false, false);
            tlv.RefreshTLV("2");
            Assert.Equal(new[] { "Debris" }, Grid("Description"));
            // AddEvent appends the event to the grid and inserts it into Events, giving record 2
            // two rows.
            tlv.AddEvent(new PEvent("Added", "", "", "", "", ""), "2");
            Assert.Equal(new[] { "Debris", "Added" }, Grid("Description"));
            Assert.Equal(2, temp.Select("SELECT * FROM Events WHERE RecordID = 2").Rows.Count);

            PRecord rec = new PRecord(new DateTime(2026, 1, 2, 8, 0, 0), DateTime.Now, "5", "6", "", "", "", "");
            // The new record gets id 3. Its label uses only the start time, so DateTime.Now as the
            // end time keeps the text predictable.
            Assert.Equal(3, tlv.AddRecord(rec, "1"));
            Assert.Contains("  KP 5 - KP 6 @ " + time + " REC#3", Tree());
            rec.KPStart = "7";
            // Updating with pipeline 2 moves the node under L2, the last branch of the tree, with
            // KP start 7.
            Assert.Equal(3, tlv.UpdateRecord(3, rec, "2"));
            Assert.Equal("  KP 7 - KP 6 @ " + time + " REC#3", Tree().Last());
            tlv.RefreshTLV();
            Assert.Empty(Grid("Description"));
        }

        [Fact]
        public void DeleteEventsAndUpdateDB()
        {
            Show(2, false, false);
            tlv.AddEvent(new PEvent("Second", "", "", "", "", ""), "1");
            dgv.ClearSelection();
            // Row 0 is Anode, since after deletion the table holds only Debris from record 2 and
            // the added Second.
            dgv.Rows[0].Selected = true;
            tlv.DeleteEvents();
            Assert.Equal(new[] { "Second" }, Grid("Description"));
            Assert.Equal(new object[] { "Debris", "Second" }, temp.Select("SELECT Description FROM Events").Rows.Cast<DataRow>().Select(r => r[0]));

            dgv.Rows[0].Cells["Comment"].Value = "edited";
            tlv.UpdateDB();
            Assert.Equal("edited", temp.Select("SELECT Comment FROM Events WHERE Description = 'Second'").Rows[0][0]);
        }

        [Fact]
        public void CellClickRaisesTheEventAndItsRecord()
        {
            Show(2, false, true);
            EventListCellClickEventArgs clicked = null;
            tlv.EventListCellClick += (s, e) => clicked = e;
            tlv.RefreshTLV("2");
            dgv.CurrentCell = dgv.Rows[0].Cells["Description"];
            // Invokes the protected OnCellClick for row 0. The event args must carry Debris's
            // fields and its record 2, whose KP start is 3.0.
            WinForms.Raise(dgv, "OnCellClick", new DataGridViewCellEventArgs(dgv.CurrentCell.ColumnIndex, 0));
            Assert.Equal(new[] { "Debris", "gen", "com", "3.1", "401", "601" }, new[] { clicked.SelectedEvent.Description,
                clicked.SelectedEvent.GeneralComment, clicked.SelectedEvent.Comment, clicked.SelectedEvent.KP,
                clicked.SelectedEvent.Easting, clicked.SelectedEvent.Northing });
            Assert.Equal("3.0", clicked.SelectedRecord.KPStart);

            clicked = null;
            // A click on the grid's new-row placeholder must raise no event.
            dgv.CurrentCell = dgv.Rows[dgv.NewRowIndex].Cells["Description"];
            WinForms.Raise(dgv, "OnCellClick", new DataGridViewCellEventArgs(dgv.CurrentCell.ColumnIndex, dgv.CurrentCell.RowIndex));
            Assert.Null(clicked);
        }

        [Fact]
        public void ExportToExcelWritesHeadersThenRows()
        {
            Show(2, false, false);
            tlv.RefreshTLV("1");
            tlv.AddEvent(new PEvent("Second", "", "", "", "", ""), "1");
            tlv.ExportToExcel();
            // Row 1 of the exported sheet must hold the column headers and rows 2 and 3 the two
            // events, with row 4 empty.
            Excel.Worksheet sheet = (Excel.Worksheet)Excel.Application.LastCreated.ActiveWorkbook.ActiveSheet;
            Assert.Equal(new object[] { "EventID", "RecordID", "EventTime", "Description" }, Enumerable.Range(1, 4).Select(c => sheet.Cells[1, c]));
            Assert.Equal(new object[] { "Anode", "Second", null }, Enumerable.Range(2, 3).Select(r => sheet.Cells[r, 4]));
        }
    }
}
