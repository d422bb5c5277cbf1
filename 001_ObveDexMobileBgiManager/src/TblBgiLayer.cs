using System.Collections.Generic;
using System.Linq;
using ObveDex.Mobile.DBManager;
using System.Data.SqlServerCe;

namespace ObveDex.Mobile.BgiManager
{
	/// <summary>
	/// DB access layer class for the BgiLayer table.
	/// </summary>
	public class TblBgiLayer
	{
		/// <summary>Gets the value of the LayerID column.</summary>
		public int LayerID { get; internal set; }

		/// <summary>Gets the value of the BgiID column.</summary>
		public int BgiID { get; internal set; }

		/// <summary>Gets or sets the value of the LayerName column.</summary>
		public string LayerName { get; set; }

		/// <summary>Gets or sets the value of the ColorCode column.</summary>
		public int ColorCode { get; set; }

		/// <summary>Gets or sets the value of the LineStyle column.</summary>
		public int LineStyle { get; set; }

		/// <summary>Gets or sets the value of the Visible column.</summary>
		public bool Visible { get; set; }



		#region SearchDB

		/// <summary>
		/// Searches multiple data.
		/// </summary>
		/// <param name="dbConnection">Reference to DBContectoin.</param>
		/// <param name="searchCondition">Search condition(WHERE expression).</param>
		/// <param name="orderCondition">Order condition(ORDER BY expression).</param>
		/// <returns>List of TblBgiLayer instance.</returns>
		public static List<TblBgiLayer> SearchDB(DBConnection dbConnection, string searchCondition, string orderCondition)
		{
			// A null connection returns null rather than throwing, so callers must test for null
			// before using the list.
			if (dbConnection != null)
			{
				// The list stays null until the first row is read, so a search that matches
				// nothing returns null, not an empty list.
				List<TblBgiLayer> itemList = null;

				using (SqlCeCommand command = dbConnection.SqlConnection.CreateCommand())
				{
					// The transaction is attached before the text is set so the query sees
					// uncommitted changes made on the same connection.
					SqlTool.SetTransaction(dbConnection, command);
					command.CommandText = @"SELECT * FROM BgiLayer";
					// The search and order strings are joined into the SQL text as they are, so
					// they must already be valid SQL expressions.
					command.CommandText = SqlTool.AddSearchCondition(command.CommandText, searchCondition, orderCondition);

					using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
					{
						while (reader.Read())
						{
							TblBgiLayer tblBgiLayer = new TblBgiLayer();
							tblBgiLayer.ReadFromDB(reader);

							if (itemList == null)
							{
								itemList = new List<TblBgiLayer>();
							}

							itemList.Add(tblBgiLayer);
						}
					}
				}

				return itemList;
			}

			return null;
		}


		/// <summary>
		/// Searches DB by the specified bgiID.
		/// </summary>
		/// <param name="dbConnection">Reference to DBContectoin.</param>
		/// <param name="bgiID">The BgiID column value to specify.</param>
		/// <returns>List of TblBgiLayer instance.</returns>
		public static List<TblBgiLayer> SearchDB(DBConnection dbConnection, int bgiID)
		{
			// The value is an int, so building the WHERE text by concatenation cannot inject other
			// SQL; for example 12 gives "BgiID = 12".
			string searchCondition = "BgiID = " + bgiID.ToString();

			return SearchDB(dbConnection, searchCondition, null);
		}



		#endregion


		#region Count

		/// <summary>
		/// Returns the count of items.
		/// </summary>
		/// <param name="dbConnection">Reference to DBContectoin.</param>
		/// <param name="searchCondition">Search condition(WHERE expression).</param>
		/// <returns>Count of items.</returns>
		public static int Count(DBConnection dbConnection, string searchCondition)
		{
			// Stays 0 when the connection is null, so a missing connection cannot be told apart
			// from an empty table.
			int count = 0;

			if (dbConnection != null)
			{
				using (SqlCeCommand command = dbConnection.SqlConnection.CreateCommand())
				{
					SqlTool.SetTransaction(dbConnection, command);
					command.CommandText = @"SELECT COUNT(*) FROM BgiLayer";
					command.CommandText = SqlTool.AddSearchCondition(command.CommandText, searchCondition, null);

					// COUNT(*) comes back from SQL Server Compact as an Int32, which is why the
					// direct int cast is used.
					count = (int)command.ExecuteScalar();
				}
			}

			return count;
		}

		#endregion


		#region DeleteFromDB

		/// <summary>
		/// Deletes from database.
		/// </summary>
		/// <param name="dbConnection">Instance of DBConnection.</param>
		/// <param name="bgiID">The BgiID column value to specify.</param>
		/// <returns>If success, true. If failed, false.</returns>
		public static bool DeleteFromDB(DBConnection dbConnection, int bgiID)
		{
			int rowCountAffected = 0;

			// IDs of zero or below are rejected without touching the database, and the method
			// reports false as for a failed delete.
			if (dbConnection != null && bgiID > 0)
			{
				using (SqlCeCommand command = dbConnection.SqlConnection.CreateCommand())
				{
					SqlTool.SetTransaction(dbConnection, command);
					// This deletes every layer belonging to the given BgiID, not a single layer
					// row.
					command.CommandText = "DELETE FROM BgiLayer WHERE BgiID = " + bgiID.ToString();

					rowCountAffected = SqlCeCommandTool.ExecuteNonQuery(command);
				}
			}

			// True as long as at least one row went; deleting a BgiID that has no layers reports
			// false.
			return (rowCountAffected > 0);
		}






		#endregion

		#region ReadFromDB

		/// <summary>
		/// Reads from DB.
		/// </summary>
		/// <param name="reader">Reference to reader.</param>
		internal void ReadFromDB(SqlCeDataReader reader)
		{
			// Direct casts require every column to be non-null; a DBNull value in any column
			// throws InvalidCastException.
			LayerID = (int)reader["LayerID"];
			BgiID = (int)reader["BgiID"];
			LayerName = (string)reader["LayerName"];
			ColorCode = (int)reader["ColorCode"];
			LineStyle = (int)reader["LineStyle"];
			Visible = (bool)reader["Visible"];

		}




		#endregion


		#region UpdateToDB

		/// <summary>
		/// Updates to DB.
		/// </summary>
		/// <param name="dbConnection">Instance of a DBConnection.</param>
		/// <returns>If success, true. If failed, false.</returns>
		public bool UpdateToDB(DBConnection dbConnection)
		{
			if (dbConnection == null)
			{
				return false;
			}

			string commandText;
			using (SqlCeCommand command = dbConnection.SqlConnection.CreateCommand())
			{
				commandText = "UPDATE BgiLayer SET" +
					" BgiID = @BgiID," +
					" LayerName = @LayerName," +
					" ColorCode = @ColorCode," +
					" LineStyle = @LineStyle," +
					" Visible = @Visible" +
					" WHERE" +
					" LayerID = @LayerID"
					;

				// The parameters must exist before SetObject assigns their values, so
				// SetupParameters has to run first.
				SetupParameters(dbConnection, command, commandText, true);

				SqlTool.SetObject(command, "@LayerID", LayerID);
				SqlTool.SetObject(command, "@BgiID", BgiID);
				SqlTool.SetObject(command, "@LayerName", LayerName);
				SqlTool.SetObject(command, "@ColorCode", ColorCode);
				SqlTool.SetObject(command, "@LineStyle", LineStyle);
				SqlTool.SetObject(command, "@Visible", Visible);

				int rowCountAffected = SqlCeCommandTool.ExecuteNonQuery(command);

				// False when no row matches LayerID, for example on an object that was never read
				// from the database.
				return (rowCountAffected > 0);
			}
		}


		#endregion

		#region SetupParameters

		/// <summary>
		/// Sets up the SqlCeCommand's parameters
		/// </summary>
		/// <param name="dbConnection">Instance of a DBConnection.</param>
		/// <param name="sqlCommand">A SqlCeCommand instance</param>
		/// <param name="commandText">command text</param>
		/// <param name="isUpdate">If true, the command is for UPDATE statement.</param>
		/// <returns>Returns true if successful.</returns>
		private static bool SetupParameters(DBConnection dbConnection, SqlCeCommand sqlCommand, string commandText,
			bool isUpdate)
		{
			if (dbConnection != null && sqlCommand != null && !string.IsNullOrEmpty(commandText))
			{
				SqlTool.SetTransaction(dbConnection, sqlCommand);
				sqlCommand.CommandText = commandText;
				// Clearing first keeps a reused command from holding the parameters of an earlier
				// statement twice.
				sqlCommand.Parameters.Clear();

				if (isUpdate)
				{
					// LayerID is only the WHERE key, so it is added only for UPDATE.
					sqlCommand.Parameters.Add(new SqlCeParameter("@LayerID", System.Data.SqlDbType.Int));
				}

				sqlCommand.Parameters.Add(new SqlCeParameter("@BgiID", System.Data.SqlDbType.Int));
				// LayerName is declared as 32 characters; longer names do not fit this parameter
				// size.
				sqlCommand.Parameters.Add(new SqlCeParameter("@LayerName", System.Data.SqlDbType.NVarChar, 32));
				sqlCommand.Parameters.Add(new SqlCeParameter("@ColorCode", System.Data.SqlDbType.Int));
				sqlCommand.Parameters.Add(new SqlCeParameter("@LineStyle", System.Data.SqlDbType.Int));
				sqlCommand.Parameters.Add(new SqlCeParameter("@Visible", System.Data.SqlDbType.Bit));

				// Prepare needs the text and every parameter type and size in place, so it comes
				// last.
				sqlCommand.Prepare();

				return true;
			}

			return false;
		}

		#endregion
	}
}
