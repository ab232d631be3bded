/*
 * Checks that two InsertKioskTimeLogCommand objects built from the same kiosk, time, zone and flag
 * compare equal through object, SqlCommand and Equals, that another kiosk ID makes them unequal,
 * how null compares on either side, and how AddParameters handles a name that is already present.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using Xunit;

namespace Brarito.TimeKeeper.Tests
{
	public class DatabaseCommandTests
	{
		[Fact]
		public void CommandsCompareByTextAndParameters()
		{
			DateTime time = new DateTime(2026, 12, 13, 10, 15, 0);
			InsertKioskTimeLogCommand one = new InsertKioskTimeLogCommand(7, time, "Eastern Standard Time", false);
			InsertKioskTimeLogCommand two = new InsertKioskTimeLogCommand(7, time, "Eastern Standard Time", false);
			InsertKioskTimeLogCommand other = new InsertKioskTimeLogCommand(8, time, "Eastern Standard Time", false);

			// The casts choose which == operator applies, so the object and SqlCommand comparisons
			// are each tested on their own.
			Assert.True(one == (object)two);
			Assert.True(one.Equals(two));
			Assert.True(one == (SqlCommand)two);
			Assert.True(one != (object)other);
			Assert.Contains("@KioskID=7", one.ToString());
			Assert.Contains("@KioskID=8", one.ToString());
			InsertKioskTimeLogCommand none = null;
			Assert.False(one.Equals(null));
			Assert.True(one != (object)null);
			Assert.True(none == (object)null);

			// Both calls pass @KioskID, once as a SqlParameter array and once as a Hashtable;
			// exactly one parameter must remain after each.
			one.AddParameters(new SqlParameter[] { new SqlParameter(ParameterNames.KIOSK_ID, 9L) });
			Assert.Single(one.Parameters);
			Hashtable parameters = new Hashtable();
			parameters.Add(ParameterNames.KIOSK_ID, 10L);
			one.AddParameters(parameters);
			Assert.Single(one.Parameters);
		}
	}
}
