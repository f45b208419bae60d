// Stand-in for the Jet engine behind System.Data.OleDb, which Mono doesn't have: the four OleDb
// types that DBHelper uses, with only the members it calls, handing on to Mono.Data.Sqlite.
// Compiled into DatabaseHelper when not building on Windows; these types win over System.Data's.
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        internal SqliteConnection Inner;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(DateDiffFunction));
        }

        public OleDbConnection() : this("")
        {
        }

        /// <summary>
        /// The Data Source of the Jet connection string is the database file.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object file;
            Inner = new SqliteConnection(builder.TryGetValue("Data Source", out file) ? "Data Source=" + file : "");
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    internal class OleDbCommand
    {
        SqliteCommand inner = new SqliteCommand();

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }

        /// <summary>
        /// The SQLite command for the current text and connection; Jet's @@Identity becomes the
        /// id of the last insert on that connection.
        /// </summary>
        internal SqliteCommand Inner
        {
            get
            {
                inner.CommandText = Regex.Replace(CommandText ?? "", "@@Identity", "last_insert_rowid()", RegexOptions.IgnoreCase);
                inner.Connection = Connection == null ? null : Connection.Inner;
                return inner;
            }
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return ToJet(Inner.ExecuteScalar());
        }

        /// <summary>
        /// Jet's integers are Int32; SQLite gives Int64.
        /// </summary>
        internal static object ToJet(object value)
        {
            return value is long ? (object)Convert.ToInt32(value) : value;
        }
    }

    internal class OleDbDataAdapter
    {
        internal SqliteDataAdapter Inner = new SqliteDataAdapter();

        public OleDbCommand SelectCommand { get; set; }

        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
            : this(new OleDbCommand { CommandText = selectCommandText, Connection = new OleDbConnection(selectConnectionString) })
        {
        }

        public int Fill(DataTable dataTable)
        {
            DataTable read = new DataTable();
            Inner.SelectCommand = SelectCommand.Inner;
            Inner.Fill(read);
            foreach (DataColumn column in read.Columns)
            {
                if (!dataTable.Columns.Contains(column.ColumnName))
                    dataTable.Columns.Add(column.ColumnName, column.DataType == typeof(long) ? typeof(int) : column.DataType);
            }
            foreach (DataRow row in read.Rows)
            {
                DataRow added = dataTable.NewRow();
                foreach (DataColumn column in read.Columns)
                    added[column.ColumnName] = OleDbCommand.ToJet(row[column]);
                dataTable.Rows.Add(added);
                added.AcceptChanges();
            }
            return read.Rows.Count;
        }

        /// <summary>
        /// Rows go into the table of that name, which is made when the set doesn't have it yet.
        /// </summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            if (!dataSet.Tables.Contains(srcTable))
                dataSet.Tables.Add(srcTable);
            return Fill(dataSet.Tables[srcTable]);
        }

        public int Update(DataTable dataTable)
        {
            Inner.SelectCommand = SelectCommand.Inner;
            return Inner.Update(dataTable);
        }
    }

    internal class OleDbCommandBuilder
    {
        public OleDbCommandBuilder()
        {
        }

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            // The builder attaches itself to the adapter, which then writes rows back through it.
            new SqliteCommandBuilder(adapter.Inner);
        }
    }

    /// <summary>
    /// Jet's DATEDIFF('s', a, b): the whole seconds from date a to date b, on the date text that
    /// DBHelper writes.
    /// </summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] is DBNull || args[2] is DBNull)
                return DBNull.Value;
            TimeSpan span = DateTime.Parse(args[2].ToString(), CultureInfo.CurrentCulture)
                - DateTime.Parse(args[1].ToString(), CultureInfo.CurrentCulture);
            return (long)span.TotalSeconds;
        }
    }
}
