/*
 * Holds a pair of dates, a minimum and a maximum, set through properties or one of three
 * constructors; nothing here checks that the minimum comes before the maximum.
 */
using System;
using XSharp;

namespace solvoVia
{
	/// <summary>
	/// <para>The wmDateRange class holds a starting and an ending date. </para>
	/// </summary>
	public class wmDateRange
	{
		protected DateTime dMin;
		protected DateTime dMax;
		public DateTime Max
		{
			get
			{
				return this.dMax;
			}

			set
			{
				this.dMax = value;
			}
		}
		public DateTime Min
		{
			get
			{
				return this.dMin;
			}

			set
			{
				this.dMin = value;
			}
		}
		public wmDateRange() : base()
		{
			// Without arguments, both ends start as the X# null date converted to DateTime.
			this.dMin = (DateTime) __Date.NullDate();
			this.dMax = (DateTime) __Date.NullDate();
		}
		public wmDateRange(DateTime dMinDate, DateTime dMaxDate)
		{
			this.dMin = dMinDate;
			this.dMax = dMaxDate;
		}
		public wmDateRange(string sMinDate, string sMaxDate)
		{
			// DateTime.Parse reads the text by the current culture and throws FormatException on
			// text it cannot read.
			this.dMin = DateTime.Parse(sMinDate);
			this.dMax = DateTime.Parse(sMaxDate);
		}
	}
}
