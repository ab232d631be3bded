namespace Brarito.TimeKeeper
{
	/// <summary>
	/// Contains all stored procedure names that will be used by database commands in this app.
	/// </summary>
	public class StoredProcedures
	{
		/// <summary>
		/// Must match the stored procedure's name in the database exactly.
		/// </summary>
		public const string INSERT_KIOSK_TIME_LOG = "tmp_InsertKioskTimeLog";
	}
}
