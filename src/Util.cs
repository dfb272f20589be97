using System;
using System.Globalization;

namespace AssemblyCSharp
{
	public static class Util
	{
		public static long TransformMinInMiliSeconds(long minutes)
		{
			return minutes * 60000L;
		}

		/// <summary>
		/// A date "dd/MM/yyyy" and an hour of the day ("13", or "13.5" for half past) as the
		/// records' time stamp "yyyy-MM-dd HH:mm:ss"; throws FormatException on another form.
		/// </summary>
		public static string ParseDate(string date, string hour)
		{
			DateTime day = DateTime.ParseExact(date.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
			double hours = double.Parse(hour.Trim(), CultureInfo.InvariantCulture);
			return FormatTimeStamp(day.AddHours(hours));
		}

		public static string FormatTimeStamp(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
