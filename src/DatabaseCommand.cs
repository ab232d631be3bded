using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Brarito.TimeKeeper
{
	/// <summary>
	/// DatabaseCommand is the how you interface with the database. It's abstract
	/// because it forces you to implement specific DatabaseCommand object for each
	/// stored procedure. It automatically manages the Parameters for you.
	/// </summary>
	public abstract class DatabaseCommand : IDisposable
	{
		private SqlCommand _invalidCommand; //Hackish, but it works for debugging.
		private SqlCommand _command = null;
		/// <summary>
		/// Hidden so every command starts from a query name; subclasses must call one of the
		/// protected constructors.
		/// </summary>
		private DatabaseCommand(){}

		/// <summary>
		/// Constructor that sets up with the stored procedure, its parameter names and the parameter values.
		/// </summary>
		/// <param name="query">The text or name of the SQL or stored procedure </param>
		/// <param name="parameterNames">The parameter names to map to each parameter value</param>
		/// <param name="parameters">the values to attach to the parameter names. Use DBNull.Value if you desire. Null's are not allowed.</param> 
		protected DatabaseCommand(string query, string[] parameterNames, params object[] parameters) : this(query)
		{
			//Do Parameter mapping.
			for(int i = 0; i < parameters.Length; i++)
			{
				// Names and values pair by index; parameterNames must be at least as long as
				// parameters, or this throws IndexOutOfRangeException. Extra names are ignored.
				Command.Parameters.Add(parameterNames[i], parameters[i]);
			}
		}

		/// <summary>
		/// This signs the Database Command up for a stored procedure or SQL query.
		/// </summary>
		/// <param name="query">The name of the Stored Procedure or SQL Query</param>
		protected DatabaseCommand(string query)
		{
			//The default CommandType is by stored procedure.
			_command = new SqlCommand(query);
			// Every command is a stored procedure; CommandType has no setter, so plain SQL text
			// would be sent as a procedure name.
			Command.CommandType = CommandType.StoredProcedure;
		}

		/// <summary>
		/// Adds a parameter to the DatabaseCommand so it can be used in a future process.
		/// </summary>
		/// <param name="parameter">A System.Data.SqlClient.SqlDataParameter</param>
		[System.Diagnostics.DebuggerStepThrough()]
		private void AddParameter(SqlParameter parameter)
		{
			Command.Parameters.Add(parameter);
		}
		
		/// <summary>
		/// Removes current parameters and adds all parameters in the input array to the DatabaseCommand object.
		/// </summary>
		/// 
		/// <param name="parameters">Array of SqlParameter objects.</param>
		/// 
		/// <example>
		/// This sample shows the use of the AddParameters(SqlParameters[] parameters) method.
		/// <code>
		/// SqlParameter productNameParameter = new SqlParameter("@ProductName",System.Data.SqlDbType.VarChar,30);
		/// SqlParameter unitPriceParameter = new SqlParameter("@UnitPrice",System.Data.SqlDbType.Money);
		/// 
		/// cm.AddParameters((new SqlParemeter[]{ productNameParameter, unitPriceParameter },
		///  {"producttest",45.32},Sample sample = new Sample();sample.getPrice(DatabaseCommand cm)});
		/// </code>
		/// </example>
		public void AddParameters(SqlParameter[] parameters)
		{
			// Clears first, so a second call replaces the parameters rather than appending to
			// them.
			Command.Parameters.Clear();
			for(int i = 0; i < parameters.Length; i++)
			{
				AddParameter(parameters[i]);
			}
		}
		
		/// <summary>
		/// Removes current parameters and adds all parameters in the input array to the DatabaseCommand object.
		/// </summary>
		/// 
		/// <param name="parameters">Hashtable of parameter names and corresponding values.</param>
		/// 
		/// <example>
		/// This sample shows the use of the AddParameters(Hashtable parameters) method.
		/// <code>
		/// Hashtable parameters = new Hashtable();
		/// parameters.Add("@ProductName",SqlDbType.VarChar,30);
		/// parameters.Add("@UnitPrice",SqlDbType.Money);
		/// 
		/// cm.AddParameters(parameters, {"producttest",45.32});
		/// </code>
		/// </example>
		public void AddParameters(Hashtable parameters)
		{
			Command.Parameters.Clear();
			foreach(DictionaryEntry param in parameters)
			{
				// Hashtable order is unspecified, but stored procedure parameters bind by name, so
				// order does not matter.
				AddParameter(new SqlParameter(param.Key.ToString(), param.Value));
			}
		}
		
		/// <summary>
		/// This method makes parameter importing easy... Just give the parameter name and importing the
		/// value and it will add the parameter to the DatabaseCommand
		/// </summary>
		/// <param name="parameterName">The name of the parameter used for the import</param>
		/// <param name="parameterValue">the value that the parameter signifies</param>
		protected void AddParameter(string parameterName, object parameterValue)
		{
			// SqlParameter infers SqlDbType from the value's runtime type, e.g. long becomes
			// BigInt and bool becomes Bit.
			AddParameter(new SqlParameter(parameterName, parameterValue));
		}
		


		/// <summary>
		/// This is the DatabaseCommand that is getting fired.
		/// </summary>
		protected SqlCommand Command
		{
			get { return _command; }
		}
		
		/// <summary>
		/// This is the actual query or stored procedure name. This is the same as .Command.CommandText
		/// </summary>
		public string CommandText
		{
			get 
			{
				return _command.CommandText;
			}
			set 
			{
				_command.CommandText = value;
			}
		}

		/// <summary>
		/// Get or set the command timeout
		/// </summary>
		public int CommandTimeout
		{
			get
			{
				return _command.CommandTimeout;
			}
			set
			{
				_command.CommandTimeout = value;
			}
		}
		
		/// <summary>
		/// This is the type of command that you're executing. Do not attempt to alter this object. 
		/// It was made Readonly to avoid this. Please don't throw exceptions out of this thing.
		/// </summary>
		public System.Data.CommandType CommandType
		{
			get{ return _command.CommandType; }
		}

		/// <summary>
		/// This is the paramters to be imported using the .Parameters.Add() method.
		/// </summary>
		public SqlParameterCollection Parameters
		{
			get{ return _command.Parameters; }
		}


		/// <summary>
		/// This overloads the implicit conversion that Database command can be its inner SqlCommand object.
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public static implicit operator SqlCommand(DatabaseCommand d)
		{
			// Lets a DatabaseCommand be passed straight to IDatabase.Modify; the caller receives
			// the inner command itself.
			return d.Command;
		}

		/// <summary>
		/// Overloads the comparison operater between DatabaseCommand and an object to 
		/// determine where the objects are the same.
		/// </summary>
		/// <param name="one">The system object on the left.</param>
		/// <param name="two">The DatabaseCommand Object on the right</param>
		/// <returns></returns>
		public static bool operator ==(object one, DatabaseCommand two)
		{
			return (object)two == null ? one == null : two.Equals(one);
		}

		/// <summary>
		/// Overload the Not Equal comparison between DatabaseCommand objects and another object.
		/// </summary>
		/// 
		/// <param name="one">A DatabaseCommand on the left.</param>
		/// <param name="two">An Object on the right.</param>
		/// 
		/// <returns>DetabaseCommand does not equal Object</returns>
		public static bool operator !=(object one, DatabaseCommand two)
		{
			return (object)two == null ? one != null : !two.Equals(one);
		}
		
		
		/// <summary>
		/// Calls Equals on the left operand; a null operand equals only null.
		/// </summary>
		public static bool operator ==(DatabaseCommand one, object two)
		{
			return (object)one == null ? two == null : one.Equals(two);
		}

		public static bool operator !=(DatabaseCommand one, object two)
		{
			return (object)one == null ? two != null : !one.Equals(two);
		}
		#region Overrides of Object
		/// <summary>
		/// Compares a DatabaseCommand object with another object to determine if it is equal
		/// to the DatabaseCommand. Overloading this method allows you to compare using the == and != operators.
		/// </summary>
		/// <param name="obj">This is the actual comaprison to the DatabaseCommand object.</param>
		/// <returns>true if equal, false otherwise</returns>
		public override bool Equals(object obj)
		{
			// A plain SqlCommand is compared by content, so a DatabaseCommand can equal the
			// SqlCommand it converts to.
			if(obj is SqlCommand)
			{
				return CompareCommand(obj as SqlCommand);
			}
			
			// Otherwise only the same runtime type can be equal, and never null; a subclass
			// instance never equals a base instance.
			if(obj == null || !obj.GetType().Equals(GetType()))
			{
				return false;
			}
			DatabaseCommand d = obj as DatabaseCommand;
			return CompareCommand(d.Command);
		}

		private bool CompareCommand(SqlCommand command)
		{
			// Records the other command while comparing; it stays set only after a failed
			// comparison, so ToString can show both sides.
			this._invalidCommand = command;
			if(command.CommandText != Command.CommandText)
				return false;
			if(command.CommandTimeout != Command.CommandTimeout)
				return false;
			if(command.Parameters.Count != Command.Parameters.Count)
				return false;

			foreach(IDbDataParameter parameter in Command.Parameters)
			{
				if(!command.Parameters.Contains(parameter.ParameterName))
					return false;
				// Values compare by their string form, so the int 5 and the string "5" count as
				// equal; a null Value throws.
				if(command.Parameters[parameter.ParameterName].Value.ToString() != parameter.Value.ToString())
					return false;
				if(command.Parameters[parameter.ParameterName].Direction != parameter.Direction)
					return false;
			}
			this._invalidCommand = null;
			return true;
		}
	
		/// <summary>
		/// This returns the Hashcode and you'll rarely need to override this method. You might want to do this
		/// if you're storing your DatabaseCommand queries in a <see cref="System.Collections.Hashtable"/>.
		/// </summary>
		/// <returns>Hash code for this DatabaseCommand instance.</returns>
		public override int GetHashCode()
		{
			// Uses reference identity, so two commands that Equals reports as equal can still have
			// different hash codes.
			return base.GetHashCode();
		}

		/// <summary>
		/// Shows this command's text and parameters, followed by those of the last unequal command
		/// if one was recorded.
		/// </summary>
		public override string ToString()
		{
			string paramValues = string.Empty;
			string invalidParamValues = string.Empty;
			foreach(SqlParameter param in Parameters)
			{
				// Each pair ends with ", ", e.g. "@KioskID=7, @ReportedDateTime=...,".
				paramValues += string.Format("{0}={1}, ", param.ParameterName, param.Value);
			}

			if(_invalidCommand != null)
			{
				foreach(SqlParameter param in _invalidCommand.Parameters)
				{
					invalidParamValues += string.Format("{0}={1}, ", param.ParameterName, param.Value);
				}
			}


			string output = string.Format("\n{0}:{1}", CommandText, paramValues);
			string invalidOutput = _invalidCommand != null ? string.Format("\n{0}:{1}", _invalidCommand.CommandText, invalidParamValues) : string.Empty;

			return output + invalidOutput;
		}

		#endregion


		public void Dispose()
		{
			// Releases only the inner SqlCommand; Database.Modify closes the connection.
			if(_command != null)
			{
				_command.Dispose();
			}
		}
	}
}
