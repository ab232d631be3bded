using System;
using System.Data.SqlClient;
using System.Configuration;
using Brarito.TimeKeeperGateway;

namespace Brarito.TimeKeeper
{
	/// <summary>
	/// TimeKeeperService is the implementation of the ITimeKeeperService object, used by the Time Keeper <see cref="Brarito.TimeKeeperGateway.ITimeKeeperService"/>
	/// </summary>
	public class TimeKeeperService : MarshalByRefObject, ITimeKeeperService
	{
		#region Initilization
		/// <summary>
		/// Injected so callers can supply an IDatabase that does not reach SQL Server.
		/// </summary>
		private IDatabase _db;

		/// <summary>
		/// Default Constructor that initializes a connection to the IDatabase to the specified connection string in the App.Config file.
		/// </summary>
		public TimeKeeperService() : this(new Database(ConfigurationSettings.AppSettings.Get("ConnectionString")))
		{
			
		}

		/// <summary>
		/// Intializes a new instance of the TimeKeeperService using the specified IDatabase object.
		/// </summary>
		/// <param name="db"></param>
		public TimeKeeperService(IDatabase db)
		{
			_db = db;
		}

		#endregion

		#region Implementation of ITimeKeeperService
		/// <summary>
		/// <see cref="Brarito.TimeKeeperGateway.ITimeKeeperService"/>
		/// </summary>
		/// <param name="kioskId"></param>
		/// <param name="currentKioskTime"></param>
		/// <param name="currentKioskTimeZone"></param>
		/// <param name="isDaylightSavingsTime"></param>
		public void ReportTime(long kioskId, string currentKioskTime, string currentKioskTimeZone, bool isDaylightSavingsTime)
		{
			try
			{
				// DateTime.Parse uses the server's current culture, so the kiosk's string must be
				// in a format that culture accepts; otherwise FormatException is logged below.
				InsertKioskTimeLogCommand cmd = new InsertKioskTimeLogCommand(kioskId, System.DateTime.Parse(currentKioskTime), currentKioskTimeZone, isDaylightSavingsTime);
				using(cmd)
				{
					_db.Modify(cmd);
				}
			}
			catch(Exception _e)
			{
				// Every failure, including parse and connection errors, is logged and swallowed;
				// the kiosk's call always returns normally and it never learns the row was not
				// saved.
				new BraritoLogger().Write("Error inserting kiosk time log", _e);
			}
		}
		#endregion
	}
}
