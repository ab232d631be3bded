/*
 * Wraps the INSERT_KIOSK_TIME_LOG stored procedure with four parameters: kiosk ID, reported time,
 * time zone and daylight-saving flag. TimeKeeperService then runs it through IDatabase.Modify.
 */
using System;
using System.Data.SqlClient;

namespace Brarito.TimeKeeper
{
	public class InsertKioskTimeLogCommand : DatabaseCommand
	{
		public InsertKioskTimeLogCommand(long kioskID, System.DateTime currentTime, string currentTimeZone, bool isDaylightSavings) : base(StoredProcedures.INSERT_KIOSK_TIME_LOG)
		{
			AddParameter(ParameterNames.KIOSK_ID, kioskID);
			AddParameter(ParameterNames.REPORTED_DATETIME, currentTime);
			AddParameter(ParameterNames.REPORTED_TIMEZONE, currentTimeZone);
			AddParameter(ParameterNames.IS_DAYLIGHT_SAVINGS, isDaylightSavings);
		}

	}
}
