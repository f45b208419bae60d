using System;
using System.Data;
using System.IO;
using DatabaseHelper;

// Every test here changes the working directory, which the default database follows.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh default database, made from schema.sql, in a temporary folder that is the working
    /// directory while the test runs. A message box shown meanwhile is closed, and fails the test
    /// unless the test takes it from Messages.
    /// </summary>
    public class TempDb : IDisposable
    {
        readonly string oldDirectory = Environment.CurrentDirectory;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public readonly DBHelper Db = new DBHelper();
        public readonly MessageBoxCloser Messages = new MessageBoxCloser();

        public TempDb()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            Db.Query = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
            Db.Execute();
        }

        /// <summary>
        /// Project "Alpha" (id 1) with pipelines L1 and L2, one record in each (ids 1 and 2), and
        /// an event on each record: "Anode" on 1, "Debris" on 2.
        /// </summary>
        public void Seed()
        {
            Db.Add(new PProject("Alpha", "loc", "sum"));
            Db.Add(new PPipeline("L1", "first"), 1);
            Db.Add(new PPipeline("L2", "second"), 1);
            AddRecord("1", "1.0");
            AddRecord("2", "3.0");
            Db.Add(new PEvent("Anode", "gen", "com", "1.1", "400", "600"), "1");
            Db.Add(new PEvent("Debris", "gen", "com", "3.1", "401", "601"), "2");
        }

        public int AddRecord(string pipelineId, string kpStart)
        {
            return Db.Add(new PRecord(new DateTime(2026, 1, 2, 8, 0, 0), new DateTime(2026, 1, 2, 9, 0, 0),
                kpStart, "2.0", "v1", "v2", "v3", "v4"), pipelineId);
        }

        public DataTable Select(string query)
        {
            Db.Query = query;
            return Db.Fill();
        }

        public void Dispose()
        {
            Messages.Dispose();
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(Folder, true);
            Xunit.Assert.Empty(Messages.Texts);
        }
    }
}
