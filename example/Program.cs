/*
 * Builds a small demonstration window wired to the database, list, camera and serial libraries.
 * Main runs schema.sql from the program folder, then seeds one project, pipeline, record and event
 * if Projects is empty. It then lays out a project ComboBox, a TreeListView, a CameraBox and a
 * Label, and opens an RS232Reader whose received lines replace the label's text until closing the
 * form closes the reader.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DatabaseHelper;
using RS232;
using SDK10kWrapper;
using UI.Online;
using UserControlLibrary;

namespace Example
{
    /// <summary>
    /// Shows how the five libraries are used: Example.exe &lt;serial port&gt;, from a folder that
    /// holds, or gets, the default database.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its message loop.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            DBHelper db = new DBHelper();
            db.Query = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
            db.Execute();
            db.Query = "SELECT * FROM Projects";
            // Seeding happens only on an empty Projects table, so later starts reuse the existing
            // rows.
            if (db.Fill().Rows.Count == 0)
            {
                db.Add(new PProject("Example project", "", ""));
                db.Add(new PPipeline("Example pipeline", ""), db.FindProject("Example project"));
                int pipelineId = new CommonUseMethods().FindPipelineId("Example pipeline");
                // Each level is linked to its parent by an id string: the pipeline's id comes from
                // a lookup by name, and the record's id is the value Add returns.
                int recordId = db.Add(new PRecord(DateTime.Now, DateTime.Now, "0.0", "1.0", "", "", "", ""), pipelineId.ToString());
                db.Add(new PEvent("Example event", "", "", "0.5", "", ""), recordId.ToString());
            }

            Form form = new Form { Text = "Example", ClientSize = new Size(860, 500) };
            TreeListView tree = new TreeListView(3, true, true) { Location = new Point(5, 35) };
            tree.EventListCellClick += (s, e) => form.Text = e.SelectedEvent.Description;
            ComboBox projects = new ComboBox { Location = new Point(5, 5), Width = 200 };
            new CommonUseMethods().LoadProjectList(ref projects);
            // Selects the first project, or nothing when the list is empty, because index 0 would
            // throw on an empty ComboBox.
            projects.SelectedIndex = projects.Items.Count > 0 ? 0 : -1;
            CameraBox camera = new CameraBox { Location = new Point(5, 360), Size = new Size(320, 130) };
            Label line = new Label { Location = new Point(340, 360), AutoSize = true, Text = "No line yet" };
            form.Controls.AddRange(new Control[] { projects, tree, camera, line });

            // The port name must be given as the first argument; with no arguments, args[0] throws
            // before the window appears.
            RS232Reader reader = new RS232Reader(args[0], 9600, "Navigation", "KP,Easting,Northing,CP");
            reader.RS232DataReceived += (s, e) => line.Text = e.AllFieldsString;
            reader.Open();
            // Closing the reader when the form closes releases the port before the process ends.
            form.FormClosed += (s, e) => reader.Close();
            Application.Run(form);
        }
    }
}
