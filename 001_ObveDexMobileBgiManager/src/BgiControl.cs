/*
 * Wraps background-image manager rows read from the database together with their layer rows, and
 * writes edits and deletions back. SearchDB first asks BgiManager whether any background image
 * exists, then loads every manager row with the highest ID first, and for each row queries its
 * layer rows and converts them into BgiLayer objects. Title and Visible read and write straight
 * through to the wrapped row. EditManager and EditLayer copy objects into new row objects and run
 * one UPDATE per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.BgiManager
{
	/// <summary>
	/// BGIデータ管理・操作を行うクラス
	/// </summary>
	public class BgiControl
	{
		/// <summary>
		/// TblBgiManager
		/// </summary>
		private TblBgiManager tblBgiManager;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="input">input</param>
		public BgiControl(TblBgiManager input)
		{
			// The row object is held by reference, so setting Title or Visible changes it
			// directly; nothing reaches the database until EditManager is called.
			tblBgiManager = input;
		}


		/// <summary>
		/// Bgi ID
		/// </summary>
		public int BgiID { get { return tblBgiManager.BgiID; } }

		/// <summary>
		/// 表示名を設定・取得
		/// </summary>
		public string Title { get { return tblBgiManager.Title; } set { tblBgiManager.Title = value; } }

		/// <summary>
		/// 表示状態を設定・取得
		/// </summary>
		public bool Visible { get { return tblBgiManager.Visible; } set { tblBgiManager.Visible = value; } }

		/// <summary>
		/// Bgi Layers
		/// </summary>
		public List<BgiLayer> BgiLayers { get; private set; }


		/// <summary>
		/// DBからBgiManagerを検索
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <returns>検索結果</returns>
		public static List<BgiControl> SearchDB(DBConnection dbConnection)
		{
			// Descending ID order puts the highest BgiID first, and the null search condition
			// passed below loads every row.
			string orderCondition = "BgiID DESC";
			return SearchDB(dbConnection, null, orderCondition);
		}

		/// <summary>
		/// DBからBgiManagerを検索
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <param name="searchCondition">searchCondition</param>
		/// <param name="orderCondition">orderCondition</param>
		/// <returns>検索結果</returns>
		private static List<BgiControl> SearchDB(DBConnection dbConnection, string searchCondition, string orderCondition)
		{
			if (dbConnection == null) return null;

			BgiManager bgiManager = new BgiManager(dbConnection);
			// When BgiManager reports no background image the table is never queried and the
			// caller gets null, the same as for a null connection or a table with no rows.
			if (bgiManager.HasBackGroundImage())
			{
				List<TblBgiManager> resultManager = TblBgiManager.SearchDB(dbConnection, searchCondition, orderCondition);
				if (resultManager != null)
				{
					List<BgiControl> returnList = new List<BgiControl>(resultManager.Count);

					foreach (TblBgiManager result in resultManager)
					{
						// One layer query runs for each manager row, keyed by that row's BgiID.
						List<TblBgiLayer> resultLayers = TblBgiLayer.SearchDB(dbConnection, result.BgiID);

						returnList.Add(new BgiControl(result));
						// BgiLayers ends up null rather than empty when the ID has no layer rows,
						// because the converter creates its list only on the first element.
						returnList[returnList.Count - 1].BgiLayers = ConvertTblBgiLayersToBgiLayers(resultLayers);
					}

					return returnList;
				}
			}

			return null;
		}

		/// <summary>
		/// TblBgiLayerリストをBgiLayerリストに変換
		/// </summary>
		/// <param name="input">TblBgiLayerリスト</param>
		/// <returns>BgiLayerリスト</returns>
		private static List<BgiLayer> ConvertTblBgiLayersToBgiLayers(List<TblBgiLayer> input)
		{
			List<BgiLayer> returnBgiLayers = null;

			if (input != null)
			{
				foreach (TblBgiLayer result in input)
				{
					BgiLayer returnLayer = ConvertTblBgiLayerToBgiLayer(result);
					// Because the list is created only here, a null or empty input returns null
					// rather than an empty list.
					if (returnBgiLayers == null)
					{
						returnBgiLayers = new List<BgiLayer>();
					}

					returnBgiLayers.Add(returnLayer);
				}
			}

			return returnBgiLayers;
		}

		/// <summary>
		/// TblBgiLayerをBgiLayerに変換
		/// </summary>
		/// <param name="input">TblBgiLayer</param>
		/// <returns>BgiLayer</returns>
		private static BgiLayer ConvertTblBgiLayerToBgiLayer(TblBgiLayer input)
		{
			if (input != null)
			{
				// LineStyle is stored as an integer and cast to the CAD enum here, and
				// ConvertBgiLayerToTblBgiLayer casts it back, so the two conversions must stay in
				// step.
				return new BgiLayer()
				{
					BgiID = input.BgiID,
					ColorCode = input.ColorCode,
					LayerID = input.LayerID,
					LineStyle = (CadEntity.LineStyle)(input.LineStyle),
					Name = input.LayerName,
					Visible = input.Visible,
				};
			}

			return null;
		}

		/// <summary>
		/// DBのBgiLayerを変更
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <param name="list">list</param>
		/// <returns>処理結果</returns>
		public static bool EditLayer(DBConnection dbConnection, List<BgiLayer> list)
		{
			if (dbConnection == null || list == null) return false;

			// Each layer becomes a new row object written with its own UPDATE, and the individual
			// update results are not inspected.
			foreach (BgiLayer bl in list)
			{
				TblBgiLayer tl = ConvertBgiLayerToTblBgiLayer(bl);
				tl.UpdateToDB(dbConnection);
			}

			return true;
		}

		/// <summary>
		/// BgiLayerをTblBgiLayerに変換
		/// </summary>
		/// <param name="input">BgiLayer</param>
		/// <returns>TblBgiLayer</returns>
		private static TblBgiLayer ConvertBgiLayerToTblBgiLayer(BgiLayer input)
		{
			if (input != null)
			{
				return new TblBgiLayer()
				{
					BgiID = input.BgiID,
					ColorCode = input.ColorCode,
					LayerID = input.LayerID,
					LineStyle = (int)(input.LineStyle),
					LayerName = input.Name,
					Visible = input.Visible
				};
			}

			return null;
		}

		/// <summary>
		/// DBのBgiManagerを変更
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <param name="list">list</param>
		/// <returns>処理結果</returns>
		public static bool EditManager(DBConnection dbConnection, List<BgiControl> list)
		{
			if (dbConnection == null || list == null) return false;

			foreach (BgiControl bc in list)
			{
				// Only BgiID, Title and Visible are copied, so changes to BgiLayers are not saved
				// by this method and go through EditLayer instead.
				TblBgiManager tm = ConvertBgiControlToTblBgiManager(bc);
				tm.UpdateToDB(dbConnection);
			}

			return true;
		}

		/// <summary>
		/// BgiControlをTblBgiManager型に変換
		/// </summary>
		/// <param name="input">BgiControl</param>
		/// <returns>TblBgiManager</returns>
		private static TblBgiManager ConvertBgiControlToTblBgiManager(BgiControl input)
		{
			if (input != null)
			{
				return new TblBgiManager()
				{
					BgiID = input.BgiID,
					Title = input.Title,
					Visible = input.Visible
				};
			}

			return null;
		}


		/// <summary>
		/// DBからデータを削除
		/// </summary>
		/// <param name="dbConnection">dbConnection</param>
		/// <param name="bgiID">bgiID</param>
		/// <returns>処理結果</returns>
		public static bool DeleteDB(DBConnection dbConnection, int bgiID)
		{
			// IDs of zero or below are rejected before either delete runs.
			if (dbConnection == null || bgiID <= 0) return false;

			// Backgorund DWGデータ削除(TblBgiManager)
			TblBgiManager.DeleteFromDB(dbConnection, bgiID);

			// Backgorund DWGデータ削除(TblBgiLayer)
			TblBgiLayer.DeleteFromDB(dbConnection, bgiID);
			
			// True means only that the arguments passed the checks; the results of the two deletes
			// are not examined.
			return true;
		}


		/// <summary>
		/// Bgiレイヤのヘッダー
		/// </summary>
		public static string BgiLayerHeader { get { return "@Bgi:"; } }

		/// <summary>
		/// Bgiレイヤ取得
		/// BgiレイヤのBgiIDを、Bgiレイヤヘッダーの後ろに引数：BgiIDのセットを追加した文字列を返す
		/// </summary>
		/// <param name="bgiID">BgiID</param>
		/// <returns>Bgiレイヤ</returns>
		public static string GetBgiLayerName(int bgiID)
		{
			// For bgiID 12 this returns "@Bgi:12:", which is the header, then the ID, then a
			// closing colon.
			return string.Format("{0}{1}:", BgiLayerHeader, bgiID.ToString());
		}
	}
}
