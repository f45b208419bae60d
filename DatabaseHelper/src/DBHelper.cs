/*
 * Wraps an Access database reached through the Jet OLE DB provider, moving rows of Projects,
 * Pipelines, Records, Events and Data into and out of the PProject, PPipeline, PRecord, PEvent and
 * PData objects. Almost every public method writes SQL text into the shared Query property and
 * then calls Execute, ExecuteAddCommand or Fill. Each of those opens a fresh connection through
 * ConnectDB, runs the single shared command and closes the connection again. Lookups and cascading
 * deletes chain these calls, so a later step overwrites Query and each step must read its results
 * before that happens. Errors are caught and shown in a message box, so callers get empty tables,
 * zero or default objects instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace DatabaseHelper
{
    //Database helper
    public partial class DBHelper
    {
        string _filePath;
        /// <summary>
        /// Replaced by a new connection on every ConnectDB call; DisconnectDB closes whichever one
        /// is current.
        /// </summary>
        OleDbConnection connection;
        /// <summary>
        /// One command object serves every statement; ConnectDB points it at the current connection
        /// and at Query before each use.
        /// </summary>
        OleDbCommand command;
        /// <summary>
        /// Rebuilt around command in ConnectDB, so its SelectCommand is that same shared command;
        /// Update replaces it with one built from Query and the connection string.
        /// </summary>
        OleDbDataAdapter dtAdapter;
        OleDbCommandBuilder cmdBuilder;
        /// <summary>
        /// Jet connection string; set by the constructors and rebuilt whenever FilePath is
        /// assigned.
        /// </summary>
        string strConnection;
        string _query;

        /// <summary>
        /// SQL text that the next ConnectDB loads into command; most public methods overwrite it,
        /// so it holds whatever statement was prepared last.
        /// </summary>
        public string Query
        {
            get { return _query; }
            set { _query = value; }
        }
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                // A new path takes effect on the next connection only; a connection that is
                // already open is not touched.
                strConnection = 
                    "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
                    + value;
            }
        }
        public DBHelper()
        {
            connection = new OleDbConnection();
            command = new OleDbCommand();
            dtAdapter = new OleDbDataAdapter();
            cmdBuilder = new OleDbCommandBuilder();

            // The default file name has no folder, so it is a relative path; FilePath stays null
            // in this case.
            strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=dbDORLEZO.mdb";
        }
        public DBHelper(string filePath)
            : this()
        {
            FilePath = filePath;
            strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=" + filePath; 
        }
        public DBHelper(string query, string filePath)
            :this(filePath)
        {
            Query = query;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through and concatenates as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Opens a new connection from strConnection and prepares command and dtAdapter for Query;
        /// it must run before either is used. A failure is only shown in a message box, so the
        /// caller carries on to its next step.
        /// </summary>
        private void ConnectDB()
        {
            try
            {
                connection = new OleDbConnection(strConnection);
                connection.Open();
                command.CommandText = Query;
                command.Connection = connection;
                dtAdapter = new OleDbDataAdapter(command);
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }
        }

        /// <summary>
        /// Closes the connection only if it is open, so calling it after a failed open or a second
        /// time does nothing.
        /// </summary>
        private void DisconnectDB()
        {
            if (connection.State == 
                ConnectionState.Open)
                connection.Close();
        }

        /// <summary>
        /// Runs Query as a non-query statement on its own connection; the connection is closed
        /// whether or not the statement failed, since the catch never rethrows.
        /// </summary>
        public void Execute()
        {
            try
            {
                ConnectDB();
                command.ExecuteNonQuery();
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }
            DisconnectDB();
        }

        public int ExecuteAddCommand()
        {
            int id = 0;
            try
            {
                ConnectDB();
                command.ExecuteNonQuery();
                // command keeps this text afterwards, but the next ConnectDB replaces it from
                // Query.
                command.CommandText = "SELECT @@Identity";
                id = (int)command.ExecuteScalar();
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }
            DisconnectDB();
            return id;
        }

        /// <summary>
        /// Returns every row Query selects; on failure the table is empty, which the Find and
        /// Select methods read as no match.
        /// </summary>
        public DataTable Fill()
        {
            DataTable dt = new DataTable();
            try
            {
                ConnectDB();
                dtAdapter.Fill(dt);
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }
            DisconnectDB();
            return dt;
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of dtTable back to the table Query selects.
        /// OleDbCommandBuilder derives the INSERT, UPDATE and DELETE statements from that SELECT,
        /// which needs a primary key in its result.
        /// </summary>
        public void Update(DataTable dtTable)
        {
            //Only use when the table has ID
            try
            {
                // The adapter makes and manages its own connection from the string, so ConnectDB
                // is not called here.
                dtAdapter = new OleDbDataAdapter(Query, strConnection);
                cmdBuilder = new OleDbCommandBuilder(dtAdapter);
                dtAdapter.Update(dtTable);
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }
            DisconnectDB();
        }

        /// <summary>
        /// Rewrites every column of record id from record, and returns that id.
        /// </summary>
        public int Update(int id, PRecord record, string pipID)
        {
            // Times go in as DateTime.ToString text in the current culture, which Jet must parse
            // back. The id is not checked: an unknown id updates nothing and is still returned.
            Query = "UPDATE Records SET " +
                "PipelineID = '" + EscapeSql(pipID) + "'," +
                "TimeStart = '" + record.TimeStart + "'," +
                "TimeEnd = '" + record.TimeEnd + "'," +
                "KPStart = '" + EscapeSql(record.KPStart) + "'," +
                "KPEnd = '" + EscapeSql(record.KPEnd) + "'," +
                "Video1 = '" + EscapeSql(record.Video1) + "'," +
                "Video2 = '" + EscapeSql(record.Video2) + "'," +
                "Video3 = '" + EscapeSql(record.Video3) + "'," +
                "Video4 = '" + EscapeSql(record.Video4) + "'" +
                "WHERE RecordID = " +
                id;
            Execute();
            return id;
        }

        /// <summary>
        /// Rewrites the four video paths of every record in project id to sit under location, the
        /// project name and the pipeline name. With location Out\, project P1, pipeline L2 and
        /// record 7, Video1 becomes Out\P1\L2\Record#7_v1.avi; no separator is added after
        /// location, so it must end in one.
        /// </summary>
        public void UpdateProjectLocation(int id, string location)
        {
            // The record list is fetched before the loop because FindProject and FindPipelineName
            // overwrite Query each time they run.
            DataTable dtTable = SelectProjectRecords(id);
            PProject proj = FindProject(id);
            string pName = proj.ProjectName;
            foreach (DataRow dtRow in dtTable.Rows)
            {
                int recId = int.Parse(dtRow["RecordID"].ToString());
                // This lookup runs before the UPDATE text is placed in Query, so it cannot clobber
                // that statement.
                string pipName = FindPipelineName(recId);
                string recfName =  location + pName + @"\" + pipName 
                    + @"\" + "Record#" + recId.ToString() + "_v";
                string v1Loc = recfName + "1.avi";
                string v2Loc = recfName + "2.avi";
                string v3Loc = recfName + "3.avi";
                string v4Loc = recfName + "4.avi";
                Query = "UPDATE Records SET " +
                    "Video1 = '" + EscapeSql(v1Loc) + "'," +
                    "Video2 = '" + EscapeSql(v2Loc) + "'," +
                    "Video3 = '" + EscapeSql(v3Loc) + "'," +
                    "Video4 = '" + EscapeSql(v4Loc) + "'" +
                    "WHERE RecordID = " +
                    recId;
                Execute();
            }
        }

        /// <summary>
        /// Walks Pipelines to Records to Events for project id using IN lists; pipelines 3 and 5
        /// give PipelineID IN (3,5). Each level runs only when the one above has rows, since IN ()
        /// is not valid SQL; otherwise an empty table is returned.
        /// </summary>
        public DataTable SelectProjectEvents(int id)
        {
            DataTable dtPip = new DataTable();
            DataTable dtRec = new DataTable();
            DataTable dtEve = new DataTable();

            Query = "SELECT * FROM Pipelines WHERE ProjectID = " + id;
            dtPip = Fill();
            if (dtPip.Rows.Count > 0)
            {
                string qryRec = "SELECT * FROM Records WHERE PipelineID IN (";
                foreach (DataRow dtRow in dtPip.Rows)
                {
                    int pipId = int.Parse(dtRow["PipelineID"].ToString());
                    qryRec += pipId.ToString() + ",";
                }
                // Drops the trailing comma left by the loop before closing the list.
                qryRec = qryRec.TrimEnd(',') + ")";
                Query = qryRec;
                dtRec = Fill();
                if (dtRec.Rows.Count > 0)
                {
                    string qryEve = "SELECT * FROM Events WHERE RecordID IN (";
                    foreach (DataRow dtRow in dtRec.Rows)
                    {
                        int r_recId = int.Parse(dtRow["RecordID"].ToString());
                        qryEve += r_recId.ToString() + ",";
                    }
                    qryEve = qryEve.TrimEnd(',') + ")";
                    Query = qryEve;
                    dtEve = Fill();
                }
            }
            return dtEve;
        }

        /// <summary>
        /// Same first two steps as SelectProjectEvents: returns the Records rows of all the
        /// project's pipelines, or an empty table if it has none.
        /// </summary>
        public DataTable SelectProjectRecords(int id)
        {
            DataTable dtPip = new DataTable();
            DataTable dtRec = new DataTable();

            Query = "SELECT * FROM Pipelines WHERE ProjectID = " + id;
            dtPip = Fill();
            if (dtPip.Rows.Count > 0)
            {
                string qryRec = "SELECT * FROM Records WHERE PipelineID IN (";
                foreach (DataRow dtRow in dtPip.Rows)
                {
                    int pipId = int.Parse(dtRow["PipelineID"].ToString());
                    qryRec += pipId.ToString() + ",";
                }
                qryRec = qryRec.TrimEnd(',') + ")";
                Query = qryRec;
                dtRec = Fill();
            }
            return dtRec;
        }

        /// <summary>
        /// ProjectID is not written, so the database assigns it, and this method does not return
        /// it.
        /// </summary>
        public void Add(PProject project)
        {
            Query =
                "INSERT INTO Projects(ProjectName,Location) " +
                "VALUES('" +
                EscapeSql(project.ProjectName) +
                "','" +
                EscapeSql(project.Location) +
                "')";
            Execute();
        }

        /// <summary>
        /// proID goes in as a quoted literal, like the text columns.
        /// </summary>
        public void Add(PPipeline pipeline, int proID)
        {
            Query = "INSERT INTO Pipelines (ProjectID, PipelineName, PipelineSummary) VALUES ('"
                + proID + "','"
                + EscapeSql(pipeline.PipelineName) + "','"
                + EscapeSql(pipeline.PipelineSummary) + "')"; 
            Execute();
        }

        /// <summary>
        /// Returns the new RecordID read through ExecuteAddCommand, or 0 if the insert failed.
        /// </summary>
        public int Add(PRecord record, string pipID)
        {
            Query = "INSERT INTO Records (PipelineID, TimeStart, TimeEnd, KPStart, KPEnd, Video1, Video2, Video3, Video4) VALUES ('"
                + EscapeSql(pipID) + "','"
                + record.TimeStart + "','"
                + record.TimeEnd + "','"
                + EscapeSql(record.KPStart) + "','"
                + EscapeSql(record.KPEnd) + "','"
                + EscapeSql(record.Video1) + "','"
                + EscapeSql(record.Video2) + "','"
                + EscapeSql(record.Video3) + "','"
                + EscapeSql(record.Video4) + "')";
            return ExecuteAddCommand();
        }

        public void Add(PEvent evnt, string recID)
        {
            Query = "INSERT INTO Events (RecordID, EventTime, Description, GeneralComment, Comment, KP, Easting, Northing) VALUES ('"
                + EscapeSql(recID) + "','"
                + evnt.EventTime + "','"
                + EscapeSql(evnt.Description) + "','"
                + EscapeSql(evnt.GeneralComment) + "','"
                + EscapeSql(evnt.Comment) + "','"
                + EscapeSql(evnt.KP) + "','"
                + EscapeSql(evnt.Easting) + "','"
                + EscapeSql(evnt.Northing) + "')";
            Execute();
        }

        public void Add(PData data, string recID)
        {
            Query = "INSERT INTO Data (RecordID, DataTime, KP, Easting, Northing, CP) VALUES ('"
                + EscapeSql(recID) + "','"
                + data.DataTime + "','"
                + EscapeSql(data.KP) + "','"
                + EscapeSql(data.Easting) + "', '"
                + EscapeSql(data.Northing) + "','"
                + EscapeSql(data.CP) + "')";
            Execute();
        }

        /// <summary>
        /// Every event is stored under RecordID 1, and each insert uses its own connection through
        /// Add(PEvent, string).
        /// </summary>
        public void Add(List<PEvent> lstEvent)
        {
            foreach (PEvent evnt in lstEvent)
            {
                this.Add(evnt, "1");
            }
        }

        /// <summary>
        /// Inserts all rows over one connection rather than one per row, every row under RecordID
        /// 1. The first failing row stops the loop, and the rows already inserted stay.
        /// </summary>
        public void Add(List<PData> lstData)
        {
            string recID = "1";
            try
            {
                connection = new OleDbConnection(strConnection);
                connection.Open();
                // ConnectDB is bypassed here, so the connection is opened and attached to command
                // by hand.
                command.Connection = connection;
                dtAdapter = new OleDbDataAdapter(command);
                foreach (PData data in lstData)
                {
                    command.CommandText =
                        "INSERT INTO Data(RecordID,DataTime,KP,Easting,Northing,CP) " +
                        "VALUES('" +
                        recID + "','" +
                        data.DataTime + "','" +
                        EscapeSql(data.KP) + "','" +
                        EscapeSql(data.Easting) + "','" +
                        EscapeSql(data.Northing) + "','" +
                        EscapeSql(data.CP) + "')";
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }

            DisconnectDB();
        }

        /// <summary>
        /// When no project matches or the query fails, the object is returned as PProject's
        /// constructor left it.
        /// </summary>
        public PProject FindProject(int proID)
        {
            PProject pro = new PProject();
            Query = "SELECT * FROM Projects WHERE ProjectID=" + proID;
            DataTable dt = Fill();
            if (dt.Rows.Count > 0)
            {
                pro.ProjectName = dt.Rows[0]["ProjectName"].ToString();
                pro.Location = dt.Rows[0]["Location"].ToString();
            }
            return pro;
        }

        /// <summary>
        /// Returns the ID of the first project with exactly that name, or -1 when there is none.
        /// </summary>
        public int FindProject(string name)
        {
            Query = "SELECT * FROM Projects WHERE ProjectName='" + EscapeSql(name) + "'";
            DataTable dt = Fill();
            if (dt.Rows.Count > 0)
            {
                return int.Parse(dt.Rows[0]["ProjectID"].ToString());
            }
            return -1;
        }

        /// <summary>
        /// Only PipelineName is copied; PipelineSummary keeps its default of an empty string.
        /// </summary>
        public PPipeline FindPipeline(int pipID)
        {
            PPipeline pip = new PPipeline();
            Query = "SELECT * FROM Pipelines WHERE PipelineID=" + pipID;
            DataTable dt = Fill();
            if (dt.Rows.Count > 0)
            {
                pip.PipelineName = dt.Rows[0]["PipelineName"].ToString();
            }
            return pip;
        }

        /// <summary>
        /// Looks up the record's PipelineID, then that pipeline's name; returns an empty string if
        /// either row is missing.
        /// </summary>
        public string FindPipelineName(int recId)
        {
            Query = "SELECT * FROM Records WHERE RecordID=" + recId;
            DataTable dtTable = Fill();

            if (dtTable.Rows.Count > 0)
            {
                int pipId = int.Parse(dtTable.Rows[0]["PipelineID"].ToString());
                Query = "SELECT * FROM Pipelines WHERE PipelineID="
                    + pipId;
                DataTable dtTable2 = Fill();
                if (dtTable2.Rows.Count > 0)
                {
                    return dtTable2.Rows[0]["PipelineName"].ToString();
                }          
            }
            return "";
        }

        /// <summary>
        /// TimeStart and TimeEnd are read back by formatting the stored value as text and parsing
        /// it in the current culture. A missing record returns PRecord as constructed.
        /// </summary>
        public PRecord FindRecord(int recID)
        {
            PRecord rec = new PRecord();
            Query = "SELECT * FROM Records WHERE RecordID=" + recID;
            DataTable dt = Fill();
            if (dt.Rows.Count > 0)
            {
                rec.TimeStart = DateTime.Parse(dt.Rows[0]["TimeStart"].ToString());
                rec.TimeEnd = DateTime.Parse(dt.Rows[0]["TimeEnd"].ToString());
                rec.KPStart = dt.Rows[0]["KPStart"].ToString();
                rec.KPEnd = dt.Rows[0]["KPEnd"].ToString();
                rec.Video1 = dt.Rows[0]["Video1"].ToString();
                rec.Video2 = dt.Rows[0]["Video2"].ToString();
                rec.Video3 = dt.Rows[0]["Video3"].ToString();
                rec.Video4 = dt.Rows[0]["Video4"].ToString();
            }
            return rec;
        }

        public PEvent FindEvent(int evntID)
        {
            PEvent evt = new PEvent();
            Query = "SELECT * FROM Events WHERE EventID=" + evntID;
            DataTable dt = Fill();
            if (dt.Rows.Count > 0)
            {
                evt.EventTime = 
                    DateTime.Parse(dt.Rows[0]["EventTime"].ToString());
                evt.Description = dt.Rows[0]["Description"].ToString();
                evt.GeneralComment = dt.Rows[0]["GeneralComment"].ToString();
                evt.Comment = dt.Rows[0]["Comment"].ToString();
                evt.KP = dt.Rows[0]["KP"].ToString();
                evt.Easting = dt.Rows[0]["Easting"].ToString();
                evt.Northing = dt.Rows[0]["Northing"].ToString();
            }
            return evt;
        }

        public PData FindData(int dataID)
        {
            PData dat = new PData();
            Query = "SELECT * FROM Data WHERE DataID=" + dataID;
            DataTable dt = Fill();
            if (dt.Rows.Count > 0)
            {
                dat.DataTime = 
                    DateTime.Parse(dt.Rows[0]["DataTime"].ToString());
                dat.KP = dt.Rows[0]["KP"].ToString();
                dat.Easting = dt.Rows[0]["Easting"].ToString();
                dat.Northing = dt.Rows[0]["Northing"].ToString();
                dat.CP = dt.Rows[0]["CP"].ToString();
            }
            return dat;
        }

        /// <summary>
        /// Finds the Data row nearest to time and accepts it only when it is strictly less than
        /// s_error seconds away. With s_error 5 and the nearest row 3 s off, sub is 3 and the
        /// second query takes the first row exactly 3 s away. A nearest gap of 5 or more gives No
        /// data in each text field, and DataTime keeps the construction time.
        /// </summary>
        public PData FindData(DateTime time, int s_error)
        {
            PData dataRes = new PData();

            // An empty Data table makes MIN return null, and a failed query gives no row; both
            // count as too far away.
            Query = "SELECT MIN(ABS(DATEDIFF('s', DataTime, '" + time + "'))) FROM Data";
            DataTable dtSub = Fill();
            object min = dtSub.Rows.Count > 0 ? dtSub.Rows[0].ItemArray[0] : DBNull.Value;
            // DATEDIFF in seconds yields an integer, parsed here from its text form; a missing
            // value falls back to s_error, so the test below fails.
            int sub = min is DBNull ? s_error : int.Parse(min.ToString());

            if (sub < s_error)//accept seconds difference error
            {
                DataTable dtData;

                // Matching on the same gap finds the row the MIN came from; when several rows tie
                // at that gap, the first row returned is used.
                Query = "SELECT * FROM Data WHERE ABS(DATEDIFF('s', DataTime, '" + time + "'))=" + sub;
                dtData = Fill();
                dataRes.DataTime = DateTime.Parse(dtData.Rows[0]["DataTime"].ToString());
                dataRes.KP = dtData.Rows[0]["KP"].ToString();
                dataRes.Easting = dtData.Rows[0]["Easting"].ToString();
                dataRes.Northing = dtData.Rows[0]["Northing"].ToString();
                dataRes.CP = dtData.Rows[0]["CP"].ToString();
            }
            else
            {
                dataRes.KP = "No data";
                dataRes.Easting = "No data";
                dataRes.Northing = "No data";
                dataRes.CP = "No data";
            }


            return dataRes;
        }

        /// <summary>
        /// Puts each pipeline's events into its own DataSet table named after the pipeline.
        /// Pipelines without records add no table. The workbook is written to filePath.
        /// </summary>
        public void ExportAllEventsToExcel(int projectId, string filePath)
        {
            // One connection from ConnectDB serves every query here. Only
            // dtAdapter.SelectCommand's text changes between fills, and Query itself is neither
            // run nor changed.
            DataSet EventDataSet = new DataSet();
            DataTable dtPip = new DataTable();				

            try
            {
                ConnectDB();
                dtAdapter.SelectCommand.CommandText =
                    "SELECT * FROM Pipelines WHERE ProjectID = " + projectId;
                dtAdapter.Fill(dtPip);
                foreach (DataRow drowPip in dtPip.Rows)
                {
                    DataTable dtRec = new DataTable();
                    int pipId = int.Parse(drowPip["PipelineID"].ToString());
                    string pipName = drowPip["PipelineName"].ToString();
                    dtAdapter.SelectCommand.CommandText =
                        "SELECT * FROM Records WHERE PipelineID = " + pipId;

                    dtAdapter.Fill(dtRec);
                    string qryRec = "";
                    foreach (DataRow dtRow in dtRec.Rows)
                    {
                        int recInt = int.Parse(dtRow["RecordID"].ToString());
                        qryRec += recInt.ToString() + ",";
                    }
                    if (qryRec != "")
                    {
                        dtAdapter.SelectCommand.CommandText =
                            "SELECT * FROM Events WHERE RecordID IN (" + qryRec.TrimEnd(',') + ")";
                        // Filling by table name creates that table on first use, so two pipelines
                        // sharing a name add their events to the same table.
                        dtAdapter.Fill(EventDataSet, pipName);
                    }
                }
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message);
            }
            // Any tables filled before a failure are still exported.
            DisconnectDB();
            ExportToExcel(EventDataSet, filePath);
        }

        /// <summary>
        /// Deletes every project whose ID differs from id, together with its pipelines, records and
        /// events.
        /// </summary>
        public void DeleteProjectsExcept(int id)
        {
            Query = 
                "SELECT * FROM Projects WHERE ProjectID <> " + id;
            DataTable dtPro = Fill();
            // dtPro is read in full before any delete, since DeleteProject overwrites Query.
            foreach (DataRow drowPro in dtPro.Rows)
            {
                int pro_ID = int.Parse(drowPro["ProjectID"].ToString());
                DeleteProject(pro_ID);
            }
        }

        /// <summary>
        /// Keeps every project with exactly this name, duplicates included, and deletes the rest.
        /// </summary>
        public void DeleteProjectsExcept(string name)
        {
            Query =
                "SELECT * FROM Projects WHERE ProjectName <> "  + "'" +  EscapeSql(name) + "'";
            DataTable dtPro = Fill();
            foreach (DataRow drowPro in dtPro.Rows)
            {
                int pro_ID = int.Parse(drowPro["ProjectID"].ToString());
                DeleteProject(pro_ID);
            }
        }

        /// <summary>
        /// Children are removed before the parent: each pipeline with its records and events goes
        /// first, then the Projects row.
        /// </summary>
        public void DeleteProject(int id)
        {
            Query =
                "SELECT * FROM Pipelines WHERE ProjectID = " + id;
            DataTable dtPip = Fill();
            foreach (DataRow drowPip in dtPip.Rows)
            {
                int pip_Id = int.Parse(drowPip["PipelineID"].ToString());
                DeletePipeline(pip_Id);
            }
            Query =
                "DELETE FROM Projects WHERE ProjectID = " + id;
            Execute();
        }

        public void DeletePipeline(int id)
        {
            Query =
                "SELECT * FROM Records WHERE PipelineID = " + id;
            DataTable dtRec = Fill();
            foreach (DataRow drowRec in dtRec.Rows)
            {
                int rec_Id = int.Parse(drowRec["RecordID"].ToString());
                DeleteRecord(rec_Id);
            }
            Query =
                "DELETE FROM Pipelines WHERE PipelineID = " + id;
            Execute();
        }

        /// <summary>
        /// Removes the record's events in one statement built from their IDs, then the Records row
        /// itself.
        /// </summary>
        public void DeleteRecord(int id)
        {
            Query =
                "SELECT * FROM Events WHERE RecordID = " + id;
            DataTable dtEvn = Fill();
            string cond = "DELETE FROM Events WHERE EventID IN (";
            foreach (DataRow drowEvn in dtEvn.Rows)
            {
                int evn_Id = int.Parse(drowEvn["EventID"].ToString());
                cond = cond + evn_Id.ToString() + ",";
            }
            cond = cond.TrimEnd(',') + ")";
            Query = cond;
            // With no events, cond would end in IN (), which is not valid SQL, so the statement is
            // skipped.
            if (dtEvn.Rows.Count > 0)
                Execute();
            Query = 
                "DELETE FROM Records WHERE RecordID = " + id;
            Execute();
        }
    }
}
