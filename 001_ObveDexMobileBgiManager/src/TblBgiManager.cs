/*
 * Maps one row of the BgiManager table (BgiID, Title, Visible) and runs its queries over a SQL
 * Server CE connection. SearchDB builds a SELECT with optional filter and order text and fills one
 * object per row through ReadFromDB. DeleteFromDB removes a row by ID. UpdateToDB calls
 * SetupParameters to declare and prepare typed parameters, then fills them in and runs the UPDATE.
 * Each command is first passed to SqlTool.SetTransaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.BgiManager
{
	/// <summary>
	/// TblBgiManagerクラス
	/// </summary>
	public class TblBgiManager
	{
		/// <summary>
		/// Bgi ID
		/// </summary>
		public int BgiID { get; internal set; }

		/// <summary>
		/// 表示名を設定・取得
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// 表示状態を設定・取得
		/// </summary>
		public bool Visible { get; set; }


		/// <summary>
		/// DBからTblBgiManagerを検索
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <param name="searchCondition">searchCondition</param>
		/// <param name="orderCondition">orderCondition</param>
		/// <returns>List<TblBgiManager></returns>
		public static List<TblBgiManager> SearchDB(DBConnection dbConnection, string searchCondition, string orderCondition)
		{
			if (dbConnection != null)
			{
				List<TblBgiManager> returnManager = null;

				using (SqlCeCommand sqlCommand = dbConnection.SqlConnection.CreateCommand())
				{
					// RosAiを使用する場合はトランザクションを設定する
					SqlTool.SetTransaction(dbConnection, sqlCommand);

					// 検索文字列作成
					sqlCommand.CommandText = "SELECT * FROM BgiManager";
					// AddSearchCondition merges the optional filter and order text into the
					// SELECT; BgiControl passes a null filter together with "BgiID DESC".
					sqlCommand.CommandText = SqlTool.AddSearchCondition(sqlCommand.CommandText, searchCondition, orderCondition);

					using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
					{

						while (reader.Read())
						{
							// コードの二重管理を避ける為に、ここで読み込む
							TblBgiManager temp = new TblBgiManager();
							temp.ReadFromDB(reader);

							// 返却リスト作成
							if (returnManager == null)
							{
								returnManager = new List<TblBgiManager>();
							}

							// Listに追加
							returnManager.Add(temp);
						}
					}
				}

                // The list is created only on the first row, so a query that returns no rows gives
                // null, not an empty list.
                return returnManager;
			}

			return null;
		}

		/// <summary>
		/// DBからデータを削除
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <param name="bgiID">bgiID</param>
		/// <returns>処理結果</returns>
		public static bool DeleteFromDB(DBConnection dbConnection, int bgiID)
		{
			int result = 0;

			// A null connection or an ID of zero or below skips the query and returns false.
			if (dbConnection != null && bgiID > 0)
			{
				using (SqlCeCommand sqlCommand = dbConnection.SqlConnection.CreateCommand())
				{
					// RosAiを使用する場合はトランザクションを設定する
					SqlTool.SetTransaction(dbConnection, sqlCommand);

					// SQL文作成
					sqlCommand.CommandText = "DELETE FROM BgiManager WHERE BgiID = " + bgiID.ToString();

					// 削除確認
					result = SqlCeCommandTool.ExecuteNonQuery(sqlCommand);
				}
			}

			// True only when at least one row was deleted, so an ID with no matching row gives
			// false.
			return result > 0;
		}


		/// <summary>
		/// SqlCeDataReaderからデータを読み込み(Select用)
		/// </summary>
		/// <param name="reader">reader</param>
		internal void ReadFromDB(SqlCeDataReader reader)
		{
			// These casts require the columns to hold an int, a string and a bool.
			BgiID = (int)reader["BgiID"];
			Title = (string)reader["Title"];
			Visible = (bool)reader["Visible"];
		}

		/// <summary>
		/// DBのTblBgiManagerを修正
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <returns>処理結果</returns>
		public bool UpdateToDB(DBConnection dbConnection)
		{
			int ret;
			bool success;

			if (dbConnection != null)
			{
				using (SqlCeCommand sqlCommand = dbConnection.SqlConnection.CreateCommand())
				{
					string commandText = "UPDATE BgiManager SET Title = @Title, Visible = @Visible WHERE BgiID = @BgiID";
					// SetupParameters clears and re-declares the parameters, so values can be
					// assigned only after it runs. With isUpdate set to true it also declares
					// @BgiID, which the WHERE clause needs.
					SetupParameters(dbConnection, sqlCommand, commandText, true);
					SqlTool.SetObject(sqlCommand, "@BgiID", BgiID);
					SqlTool.SetObject(sqlCommand, "@Title", Title);
					SqlTool.SetObject(sqlCommand, "@Visible", Visible);
					ret = SqlCeCommandTool.ExecuteNonQuery(sqlCommand);

					// Success means at least one row matched BgiID, so an ID that has no row gives
					// false.
					success = ret > 0;
				}
			}
			else
			{
				return false;
			}

			return success;
		}

		/// <summary>
		/// DBに登録・修正するパラメータを生成する
		/// </summary>
		/// <param name="dbConnection">データベース接続</param>
		/// <param name="sqlCommand">実行するコマンド</param>
		/// <param name="commandText">実行するコマンドのテキスト</param>
		/// <param name="isUpdate">修正時はTrue</param>
		/// <returns>設定確認</returns>
		private static bool SetupParameters(DBConnection dbConnection, SqlCeCommand sqlCommand, string commandText,
			bool isUpdate)
		{
			if (dbConnection != null && sqlCommand != null && !string.IsNullOrEmpty(commandText))
			{
				// トランザクションを設定（RosAiを使用する場合のみ設定する）
				SqlTool.SetTransaction(dbConnection, sqlCommand);

				sqlCommand.CommandText = commandText;

				// Clearing first leaves only the parameters declared below on the command.
				sqlCommand.Parameters.Clear();

				if (isUpdate)
				{
					sqlCommand.Parameters.Add(new SqlCeParameter("@BgiID", SqlDbType.Int));				// BgiID
				}

				sqlCommand.Parameters.Add(new SqlCeParameter("@Title", SqlDbType.NVarChar, 255));		// Title
				sqlCommand.Parameters.Add(new SqlCeParameter("@Visible", SqlDbType.Bit));				// Visible

				// Prepare runs only after every parameter has been declared with its type and
				// size.
				sqlCommand.Prepare();
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
