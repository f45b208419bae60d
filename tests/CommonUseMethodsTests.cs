/*
 * Checks that CommonUseMethods fills WinForms lists from the database and maps names to ids. Each
 * test seeds its own TempDb and then adds a second project whose name holds a quote, so any query
 * built from a name has to escape it. That project gets id 2, after the seeded Alpha.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UI.Online;
using Xunit;

namespace Tests
{
    public class CommonUseMethodsTests : IDisposable
    {
        readonly TempDb temp = new TempDb();
        readonly CommonUseMethods methods = new CommonUseMethods();

        public CommonUseMethodsTests()
        {
            temp.Seed();
            // The doubled quote is SQL's escape for a single quote.
            temp.Db.Query = "INSERT INTO Projects(ProjectName, Location, ProjectSummary) VALUES('O''Neil', 'there', 'summary')";
            temp.Db.Execute();
        }

        public void Dispose()
        {
            temp.Dispose();
        }

        [Fact]
        public void ComboBoxOfProjectNames()
        {
            ComboBox cbb = new ComboBox();
            // The stale item checks that LoadProjectList clears the box before filling it.
            cbb.Items.Add("stale");
            methods.LoadProjectList(ref cbb);
            Assert.Equal(new object[] { "Alpha", "O'Neil" }, cbb.Items.Cast<object>());
        }

        [Fact]
        public void ListViewsOfProjectsPipelinesAndRecords()
        {
            ListView lv = new ListView();
            methods.LoadProjectList(ref lv);
            // Each ListView row holds the name, location and summary; row 1 is the project added
            // in the constructor.
            Assert.Equal(new[] { "O'Neil", "there", "summary" }, lv.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

            // Project 1's seeded pipelines are L1 and L2, and each row's second column holds the
            // pipeline's second value ("second" for L2).
            methods.LoadPipelineList(ref lv, 1);
            Assert.Equal(new[] { "L1", "L2" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("second", lv.Items[1].SubItems[1].Text);

            // Pipeline 2 has a single seeded record; subitems 2 and 3 hold its two stored values
            // as text.
            methods.LoadRecordList(ref lv, 2);
            Assert.Single(lv.Items);
            Assert.Equal(new DateTime(2026, 1, 2, 8, 0, 0), DateTime.Parse(lv.Items[0].Text));
            Assert.Equal(new[] { "3.0", "2.0" }, new[] { lv.Items[0].SubItems[2].Text, lv.Items[0].SubItems[3].Text });
        }

        [Fact]
        public void IdsByName()
        {
            Assert.Equal(2, methods.FindProjectId("O'Neil"));
            Assert.Equal(2, methods.FindPipelineId("L2"));
            // An unknown name throws instead of returning -1, unlike DBHelper.FindProject.
            Assert.Throws<IndexOutOfRangeException>(() => methods.FindProjectId("Nobody"));
        }
    }
}
