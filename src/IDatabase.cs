using System.Data.SqlClient;

namespace Brarito.TimeKeeper
{
	/// <summary>
	/// IDatabase - An interface to a data access object that executes commands against a database.
	/// </summary>
	public interface IDatabase
	{
		/// <summary>
		/// The connection string to the database.
		/// </summary>
		string ConnectionString{get;}

		/// <summary>
		/// Executes data-altering queries on the database.
		/// </summary>
		/// <param name="command">The <see cref="System.Data.SqlClient.SqlCommand"></see> object containing the query to be executed</param>
		/// <returns>The number of rows affected by the query</returns>
		long Modify(System.Data.SqlClient.SqlCommand command);
	}
	
}
