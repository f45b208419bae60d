/*
 * Holds a project's name, location and summary as settable strings. The constructors chain so that
 * each starts from empty strings and overwrites only what it is given, so a field that is not
 * supplied is "" rather than null.
 */
namespace DatabaseHelper
{
	public class PProject
	{
		private string projectname;
		private string location;
		private string summary;
		public string ProjectName
		{
			get
			{
				return this.projectname;
			}
			set
			{
				this.projectname = value;
			}
		}
		public string Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}
		public string Summary
		{
			get
			{
				return this.summary;
			}
			set
			{
				this.summary = value;
			}
		}
		public PProject()
		{
			this.ProjectName = "";
			this.Location = "";
			this.Summary = "";
		}
		public PProject(string name) : this()
		{
			this.ProjectName = name;
		}
		public PProject(string name, string location, string summary) : this(name)
		{
			this.Location = location;
			this.Summary = summary;
		}
	}
}
