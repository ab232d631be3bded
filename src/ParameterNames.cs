namespace Brarito.TimeKeeper
{
	/// <summary>
	/// Links the Programmers to the Parameter Names of the Database specified in the Database folder.
	/// </summary>
	public class ParameterNames
	{
		/// <summary>
		/// KioskID in the database.
		/// </summary>
		public const string KIOSK_ID = "@KioskID";

		/// <summary>
		/// ReportedDateTime in the database.
		/// </summary>
		public const string REPORTED_DATETIME = "@ReportedDateTime";

		/// <summary>
		/// ReportedTimeZone in the database.
		/// </summary>
		public const string REPORTED_TIMEZONE = "@ReportedTimeZone";
		
		public const string IS_DAYLIGHT_SAVINGS = "@IsDaylightSavings";
		
	}
}
