using System.Data.SqlClient;

namespace Brarito.TimeKeeper
{
	/// <summary>
	/// This class can be used to create a sterile SQL setting.
	/// </summary>
	public class Database:IDatabase
	{
		private string _connectionString = null;

		protected Database()
		{
			
		}

		/// <summary>
		/// Connects the Database object to the given connection string.
		/// </summary>
		/// <param name="connectionString"></param>
		public Database(string connectionString)
		{
			_connectionString = connectionString;
		}


		#region Implementation of IDatabase
		/// <summary>
		///  is really the connection string... the connection string to the database
		/// </summary>
		public string ConnectionString
		{
			// Each Modify opens a new connection from this string.
			get { return _connectionString;}			
		}
		
		/// <summary>
		/// Handles all database queries that are not meant to return values.
		/// </summary>
		/// <returns>This returns the number of rows affected</returns>
		public long Modify(SqlCommand command)
		{
			InitializeCommand(command);
			try
			{
				// Returns the rows affected; if the procedure sets NOCOUNT ON, this is -1.
				return command.ExecuteNonQuery(); 
			}
			finally
			{
				// Runs even when execution throws, so the connection is always closed after a
				// successful open.
				command.Connection.Close();
				command.Dispose();
			}
		}

		/// <summary>
		/// Initializes the the SQL command using the Database object.
		/// </summary>
		/// <param name="command"></param>
		private void InitializeCommand(SqlCommand command)
		{
			// The open happens before Modify's try, so a failed open leaves nothing for the
			// finally block to close.
			command.Connection = new SqlConnection(ConnectionString);
			command.Connection.Open();
			command.Dispose();
		}
		
		#endregion
	}
}
