/*
 * Holds one record made of a start and end time, a KPStart/KPEnd string pair and four video
 * strings, each kept in a private field behind a plain get/set property and filled either with
 * defaults or from constructor arguments.
 */
using System;

namespace DatabaseHelper
{
	public class PRecord
	{
		private DateTime timeStart;
		private DateTime timeEnd;
		private string kpStart;
		private string kpEnd;
		private string video1;
		private string video2;
		private string video3;
		private string video4;
		public DateTime TimeStart
		{
			get
			{
				return this.timeStart;
			}
			set
			{
				this.timeStart = value;
			}
		}
		public DateTime TimeEnd
		{
			get
			{
				return this.timeEnd;
			}
			set
			{
				this.timeEnd = value;
			}
		}
		public string KPStart
		{
			get
			{
				return this.kpStart;
			}
			set
			{
				this.kpStart = value;
			}
		}
		public string KPEnd
		{
			get
			{
				return this.kpEnd;
			}
			set
			{
				this.kpEnd = value;
			}
		}
		public string Video1
		{
			get
			{
				return this.video1;
			}
			set
			{
				this.video1 = value;
			}
		}
		public string Video2
		{
			get
			{
				return this.video2;
			}
			set
			{
				this.video2 = value;
			}
		}
		public string Video3
		{
			get
			{
				return this.video3;
			}
			set
			{
				this.video3 = value;
			}
		}
		public string Video4
		{
			get
			{
				return this.video4;
			}
			set
			{
				this.video4 = value;
			}
		}
		/// <summary>
		/// Sets every string to empty rather than null and both times to noon on year 1, January 1,
		/// so a fresh record has no null strings.
		/// </summary>
		public PRecord()
		{
			this.TimeStart = new DateTime(1, 1, 1, 12, 0, 0);
			this.TimeEnd = new DateTime(1, 1, 1, 12, 0, 0);
			this.KPStart = "";
			this.KPEnd = "";
			this.Video1 = "";
			this.Video2 = "";
			this.Video3 = "";
			this.Video4 = "";
		}
		/// <summary>
		/// Copies the arguments through the properties without checks: null strings stay null, and
		/// a te earlier than ts is kept as given.
		/// </summary>
		public PRecord(DateTime ts, DateTime te, string kps, string kpe, string v1, string v2, string v3, string v4)
		{
			this.TimeStart = ts;
			this.TimeEnd = te;
			this.KPStart = kps;
			this.KPEnd = kpe;
			this.Video1 = v1;
			this.Video2 = v2;
			this.Video3 = v3;
			this.Video4 = v4;
		}
	}
}
