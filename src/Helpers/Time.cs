namespace Helpers
{
	public static class Time
	{
		/// <summary>
		/// The current local time as yyMMdd_HHmmss, usable in file names.
		/// </summary>
		public static string DateTimeCode()
		{
			return System.DateTime.Now.ToString("yyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
