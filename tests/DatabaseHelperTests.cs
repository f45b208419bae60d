/*
 * Tests DBHelper end to end against a throwaway database from TempDb: raw queries, DataTable
 * updates, adding each entity type, lookups by id and name, time-tolerant reading lookup, Excel
 * export and cascading deletes. Each test gets a new TempDb, so ids start at 1 every time. Tests
 * that call Seed rely on its project Alpha with pipelines L1 and L2, record 1 on L1 with event
 * Anode, and record 2 on L2 with event Debris. Results are read back through temp.Select, so they
 * check what reached the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DatabaseHelper;
using Xunit;

namespace Tests
{
    public class DatabaseHelperTests : IDisposable
    {
        readonly TempDb temp = new TempDb();
        DBHelper db { get { return temp.Db; } }

        public void Dispose()
        {
            temp.Dispose();
        }

        [Fact]
        public void QueryExecuteAndAddCommand()
        {
            db.Query = "INSERT INTO Projects(ProjectName) VALUES('A')";
            db.Execute();
            db.Query = "INSERT INTO Projects(ProjectName) VALUES('B')";
            // ExecuteAddCommand runs the insert and returns the new row's id: 2, because 'A'
            // already took 1.
            Assert.Equal(2, db.ExecuteAddCommand());
            DataTable dt = temp.Select("SELECT ProjectID, ProjectName FROM Projects ORDER BY ProjectID");
            // Comparing ItemArray also checks that ids come back as Int32, not Int64.
            Assert.Equal(new object[] { 2, "B" }, dt.Rows[1].ItemArray);
        }

        [Fact]
        public void UpdateWritesAddedChangedAndDeletedRows()
        {
            temp.Seed();
            DataTable dt = temp.Select("SELECT * FROM Events");
            dt.Rows[0]["Comment"] = "edited";
            dt.Rows[1].Delete();
            DataRow added = dt.NewRow();
            added["RecordID"] = 1;
            added["Description"] = "Added";
            dt.Rows.Add(added);
            // Update needs Query set to the SELECT the table came from. It writes the edit, the
            // deletion of event 2 and the insert.
            db.Query = "SELECT * FROM Events";
            db.Update(dt);

            DataTable after = temp.Select("SELECT EventID, Description, Comment FROM Events ORDER BY EventID");
            Assert.Equal(new object[] { 1, "Anode", "edited" }, after.Rows[0].ItemArray);
            // The added row gets id 3 after ids 1 and 2, and its unset Comment reads back as
            // DBNull.
            Assert.Equal(new object[] { 3, "Added", DBNull.Value }, after.Rows[1].ItemArray);
            Assert.Equal(2, after.Rows.Count);
        }

        [Fact]
        public void AddsProjectPipelineRecordEventReadingAndLists()
        {
            temp.Seed();
            // AddRecord puts record 3 on pipeline 2 and returns its id.
            Assert.Equal(3, temp.AddRecord("2", "5.0"));
            db.Add(new PData("1.5", "400.5", "600.5", "-850"), "3");
            // The list overloads take no parent id; the assertions below expect their rows under
            // record 1.
            db.Add(new List<PEvent> { new PEvent("ListEvent", "", "", "", "", "") });
            db.Add(new List<PData> { new PData("9", "1", "2", "3"), new PData("10", "1", "2", "3") });

            // FindPipelineName takes a record id, so record 3 resolves to L2.
            Assert.Equal("L2", db.FindPipelineName(3));
            Assert.Equal("-850", temp.Select("SELECT CP FROM Data WHERE RecordID = 3").Rows[0][0]);
            Assert.Equal(1, temp.Select("SELECT RecordID FROM Events WHERE Description = 'ListEvent'").Rows[0][0]);
            Assert.Equal(2, temp.Select("SELECT * FROM Data WHERE RecordID = 1").Rows.Count);
        }

        [Fact]
        public void UpdateRecordAndProjectLocation()
        {
            temp.Seed();
            DateTime start = new DateTime(2026, 3, 4, 5, 6, 7);
            PRecord changed = new PRecord(start, start.AddMinutes(30), "7.5", "8.5", "a", "b", "c", "d");
            // Moves record 2 onto pipeline 1; the call returns 2 here, matching the record's id.
            Assert.Equal(2, db.Update(2, changed, "1"));
            PRecord rec = db.FindRecord(2);
            Assert.Equal(start, rec.TimeStart);
            Assert.Equal("7.5", rec.KPStart);
            Assert.Equal("L1", db.FindPipelineName(2));

            // Rewrites each video path as location, project name, pipeline name and
            // "Record#<id>_v<n>.avi", as the two asserts show for record 1's video 1 and record
            // 2's video 4.
            db.UpdateProjectLocation(1, @"C:\V\");
            Assert.Equal(@"C:\V\Alpha\L1\Record#1_v1.avi", db.FindRecord(1).Video1);
            Assert.Equal(@"C:\V\Alpha\L1\Record#2_v4.avi", db.FindRecord(2).Video4);
        }

        [Fact]
        public void ProjectRecordsAndEventsSpanItsPipelines()
        {
            temp.Seed();
            db.Add(new PProject("Other", "", ""));
            // Pipeline X (id 3) goes under project Other (id 2), and record 3 goes on it.
            db.Add(new PPipeline("X", ""), 2);
            temp.AddRecord("3", "0.0");

            // Project 1's records and events are gathered across both of its pipelines. Project 2
            // has a record but no events, and project 3 does not exist, so both results are empty.
            Assert.Equal(new[] { 1, 2 }, db.SelectProjectRecords(1).Rows.Cast<DataRow>().Select(r => (int)r["RecordID"]));
            Assert.Equal(new[] { "Anode", "Debris" }, db.SelectProjectEvents(1).Rows.Cast<DataRow>().Select(r => (string)r["Description"]));
            Assert.Equal(0, db.SelectProjectEvents(2).Rows.Count);
            Assert.Equal(0, db.SelectProjectRecords(3).Rows.Count);
        }

        [Fact]
        public void FindsByIdAndName()
        {
            temp.Seed();
            db.Add(new PProject("O'Neil", "there", ""));
            db.Add(new PData("1.5", "400.5", "600.5", "-850"), "1");

            // FindProject by name returns the id; FindProject by id returns a PProject.
            Assert.Equal(2, db.FindProject("O'Neil"));
            Assert.Equal("there", db.FindProject(2).Location);
            Assert.Equal("L2", db.FindPipeline(2).PipelineName);
            Assert.Equal("L2", db.FindPipelineName(2));
            Assert.Equal("3.0", db.FindRecord(2).KPStart);
            Assert.Equal("Debris", db.FindEvent(2).Description);
            Assert.Equal("-850", db.FindData(1).CP);
        }

        [Fact]
        public void UnknownIdsAndNamesGiveBlanks()
        {
            temp.Seed();
            // Unknown names give -1, and unknown ids give objects with empty strings instead of
            // null or an exception.
            Assert.Equal(-1, db.FindProject("Nobody"));
            Assert.Equal("", db.FindProject(99).ProjectName);
            Assert.Equal("", db.FindPipeline(99).PipelineName);
            Assert.Equal("", db.FindPipelineName(99));
            Assert.Equal("", db.FindRecord(99).KPStart);
            Assert.Equal("", db.FindEvent(99).Description);
            Assert.Equal("", db.FindData(99).KP);
        }

        [Fact]
        public void FindDataNearestWithinTolerance()
        {
            DateTime t = new DateTime(2026, 5, 6, 7, 8, 0);
            db.Add(new PData("1", "", "", "") { DataTime = t }, "1");
            // Readings are stored at t and at t+10 seconds.
            db.Add(new PData("2", "", "", "") { DataTime = t.AddSeconds(10) }, "1");

            // At t+8 the distances are 8 and 2 seconds, so reading 2 is nearest. At t-4 they are 4
            // and 14, so reading 1 is nearest.
            Assert.Equal("2", db.FindData(t.AddSeconds(8), 5).KP);
            Assert.Equal("1", db.FindData(t.AddSeconds(-4), 5).KP);
            // At t-5 the nearest reading is exactly 5 seconds away, which the tolerance of 5
            // excludes, so the result is "No data".
            Assert.Equal("No data", db.FindData(t.AddSeconds(-5), 5).KP);
        }

        [Fact]
        public void EmptyDataTableOrFailedQueryGivesNoData()
        {
            PData d = db.FindData(DateTime.Now, 5);
            Assert.Equal(new[] { "No data", "No data", "No data", "No data" }, new[] { d.KP, d.Easting, d.Northing, d.CP });

            // Dropping the table makes the query fail. FindData still returns "No data" and
            // reports the SQLite error once through temp.Messages.
            temp.Select("DROP TABLE Data");
            Assert.Equal("No data", db.FindData(DateTime.Now, 5).KP);
            Assert.Contains("no such table: Data", Assert.Single(temp.Messages.Texts));
            temp.Messages.Texts.Clear();
        }

        [Fact]
        public void ExportAllEventsToExcelGivesASheetPerPipeline()
        {
            temp.Seed();
            db.Add(new PEvent("Second", "", "", "", "", ""), "1");
            // The relative file name ends up in temp.Folder, where it is read back.
            db.ExportAllEventsToExcel(1, "events.xls");

            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            XElement book = XElement.Parse(File.ReadAllText(Path.Combine(temp.Folder, "events.xls")));
            var sheets = book.Elements(ss + "Worksheet").ToList();
            // There is one worksheet per pipeline of project 1, named after the pipeline.
            Assert.Equal(new[] { "L1", "L2" }, sheets.Select(s => (string)s.Attribute(ss + "Name")));
            var rows = sheets[0].Descendants(ss + "Row").Select(r => r.Elements(ss + "Cell").Select(c => c.Value).ToList()).ToList();
            // L1's sheet has a header row plus record 1's two events, Anode and the added Second.
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "EventID", "RecordID", "EventTime", "Description" }, rows[0].Take(4));
            Assert.Equal(new[] { "Anode", "Second" }, rows.Skip(1).Select(r => r[3]));
        }

        [Fact]
        public void DeletesCascadeDownToEvents()
        {
            temp.Seed();
            // Deleting record 1 removes its event Anode and leaves Debris.
            db.DeleteRecord(1);
            Assert.Equal(new[] { "Debris" }, temp.Select("SELECT Description FROM Events").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(1, temp.Select("SELECT * FROM Records").Rows.Count);

            // Deleting pipeline 2 removes record 2 and, with it, Debris.
            db.DeletePipeline(2);
            Assert.Equal(0, temp.Select("SELECT * FROM Events").Rows.Count);
            Assert.Equal(1, temp.Select("SELECT * FROM Pipelines").Rows.Count);

            // Deleting the project removes its remaining pipeline.
            db.DeleteProject(1);
            Assert.Equal(0, temp.Select("SELECT * FROM Pipelines").Rows.Count);
            Assert.Equal(0, temp.Select("SELECT * FROM Projects").Rows.Count);
        }

        [Fact]
        public void DeleteProjectsExceptByIdAndByName()
        {
            temp.Seed();
            db.Add(new PProject("Beta", "", ""));
            db.Add(new PProject("Gamma", "", ""));
            // Keeps only Beta; Alpha is removed together with its events, and so is Gamma.
            db.DeleteProjectsExcept("Beta");
            Assert.Equal(new object[] { "Beta" }, temp.Select("SELECT ProjectName FROM Projects").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(0, temp.Select("SELECT * FROM Events").Rows.Count);

            db.Add(new PProject("Delta", "", ""));
            // Delta is id 4, after Alpha, Beta and Gamma took 1 to 3.
            db.DeleteProjectsExcept(4);
            Assert.Equal(new object[] { "Delta" }, temp.Select("SELECT ProjectName FROM Projects").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void ReadingToEvent()
        {
            PEvent e = new PData("1.5", "400.5", "600.5", "-850").ToPEvent();
            // The event takes the reading's KP, Easting and Northing, and its Description stays
            // empty.
            Assert.Equal(new[] { "1.5", "400.5", "600.5", "" }, new[] { e.KP, e.Easting, e.Northing, e.Description });
        }
    }
}
