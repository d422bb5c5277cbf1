/*
 * Hands DXF import to DxfImporter with the shared connection, and reads the stored background back
 * into a BgiData object built from the BgiLayer, BgiEntity and per-type detail tables. Every
 * method uses the one connection passed to the constructor. Reading runs in a fixed order. Layers
 * are loaded first into a map keyed by LayerID. Then each entity row becomes a typed object, is
 * linked to its layer through that map and is completed from its detail table. Entities whose type
 * is not recognised, or whose detail row is missing, are left out of the result.
 */
#region using 宣言
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.Cad;
using System.Data.SqlServerCe;
using ObveDex.Mobile.BgiManager.DXF;
#endregion

namespace ObveDex.Mobile.BgiManager
{
	public class BgiManager
	{
		#region メンバ変数
		/// <summary>
		/// The connection used by every query here. This class never opens or disposes it, so the
		/// caller must keep it open for the object's lifetime.
		/// </summary>
		DBConnection conDB_;
		#endregion
		#region コンストラクタ
		public BgiManager(DBConnection conDB)
		{
			conDB_ = conDB;
		}
		#endregion
		#region データ操作
		public void ImportFromDXF(string dxfFilePath, bool expandBlocks, bool importText)
		{
			// Discards the success flag returned by the four-argument overload and reports no
			// progress.
			ImportFromDXF(dxfFilePath, expandBlocks, importText, null);
		}
		public bool ImportFromDXF(string dxfFilePath, bool expandBlocks, bool importText, ImportProgressDelegate progressCallback)
		{
			DxfImporter importer = new DxfImporter();
			// A new importer is created for each call, and its result is passed back unchanged.
			return importer.Import(dxfFilePath, conDB_, expandBlocks, importText, progressCallback);
		}
		public void TruncateBackGroundImages()
		{
			DBEngine.TruncateBackGroundImageTables(conDB_);
		}
		public bool HasBackGroundImage()
		{
			bool ans = false;

			// With no connection the method answers false without querying.
			if (conDB_ != null)
			{
				using (SqlCeCommand sqlCommand = conDB_.SqlConnection.CreateCommand())
				{
					// BgiManagerテーブルありますか？
					sqlCommand.CommandText = "SELECT 1 WHERE EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES "
						+ "WHERE TABLE_NAME = 'BgiManager' AND TABLE_TYPE = 'TABLE')";
					// The table's existence is checked first, because selecting from a missing
					// table raises an error instead of returning no row. ExecuteScalar gives null
					// when the EXISTS condition fails.
					if (sqlCommand.ExecuteScalar() != null)
					{
						// BgiManagerテーブルに何か詰まってますか？
						sqlCommand.CommandText = "SELECT 1 WHERE EXISTS(SELECT * FROM BgiManager)";
						// True only when the table exists and holds at least one row.
						ans = (sqlCommand.ExecuteScalar() != null);
					}
				}
			}

			return ans;
		}
		/// <summary>
		/// 下図をすべて読み込みます。
		/// </summary>
		/// <returns></returns>
		public BgiData ReadBackGroundImage()
		{
			BgiData bgi = new BgiData();
			Dictionary<int, BgiLayer> layerMap = new Dictionary<int, BgiLayer>();

			// Layers must be read before entities. ReadEntityBase resolves each entity's LayerID
			// through layerMap, and the dictionary indexer throws for an ID that is not in the
			// map.
			ReadLayers(bgi, layerMap);
			ReadEntities(bgi, layerMap);

			return bgi;
		}
		/// <summary>
		/// Refills both the layer list and the map from BgiLayer. Both hold the same BgiLayer
		/// objects, so entities later point at the instances in bgi.Layers.
		/// </summary>
		private void ReadLayers(BgiData bgi, Dictionary<int, BgiLayer> layerMap)
		{
			bgi.Layers.Clear();
			layerMap.Clear();

			using (SqlCeCommand sqlCommand = conDB_.SqlConnection.CreateCommand())
			{
				sqlCommand.CommandText = "SELECT * FROM BgiLayer";
				using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
				{
					while (reader.Read())
					{
						BgiLayer bl = new BgiLayer();

						// レイヤーの基本特性の読み込み
						bl.BgiID = (int)reader["BgiID"];
						bl.LayerID = (int)reader["LayerID"];
						bl.Name = (string)reader["LayerName"];
						bl.ColorCode = (int)reader["ColorCode"];
						bl.LineStyle = (CadEntity.LineStyle)reader["LineStyle"];
						bl.Visible = (bool)reader["Visible"];

						// レイヤー情報を登録
						bgi.Layers.Add(bl);
						// Add throws if two rows share a LayerID, which aborts the whole read.
						layerMap.Add(bl.LayerID, bl);
					}
				}
			}
		}
		private void ReadEntities(BgiData bgi, Dictionary<int, BgiLayer> layerMap)
		{
			using (SqlCeCommand sqlCommand = conDB_.SqlConnection.CreateCommand())
			{
				using (SqlCeCommand sqlPoint = conDB_.SqlConnection.CreateCommand())
				{
					using (SqlCeCommand sqlCircle = conDB_.SqlConnection.CreateCommand())
					{
						using (SqlCeCommand sqlLine = conDB_.SqlConnection.CreateCommand())
						{
							using (SqlCeCommand sqlText = conDB_.SqlConnection.CreateCommand())
							{
								using (SqlCeCommand sqlPolyline = conDB_.SqlConnection.CreateCommand())
								{
									using (SqlCeCommand sqlVertex = conDB_.SqlConnection.CreateCommand())
									{
										// SQL文の決め打ち初期化
										sqlCommand.CommandText = "SELECT * FROM BgiEntity ORDER BY BgiID, EOrder";
										sqlCommand.Prepare();
										sqlPoint.CommandText = "SELECT * FROM BgiEntityPoint WHERE EntityID = @EntityID";
										sqlPoint.Parameters.Add(new SqlCeParameter("@EntityID", System.Data.SqlDbType.Int));
										sqlPoint.Prepare();
										sqlCircle.CommandText = "SELECT * FROM BgiEntityCircle WHERE EntityID = @EntityID";
										sqlCircle.Parameters.Add(new SqlCeParameter("@EntityID", System.Data.SqlDbType.Int));
										sqlCircle.Prepare();
										sqlLine.CommandText = "SELECT * FROM BgiEntityLine WHERE EntityID = @EntityID";
										sqlLine.Parameters.Add(new SqlCeParameter("@EntityID", System.Data.SqlDbType.Int));
										sqlLine.Prepare();
										sqlText.CommandText = "SELECT * FROM BgiEntityText WHERE EntityID = @EntityID";
										sqlText.Parameters.Add(new SqlCeParameter("@EntityID", System.Data.SqlDbType.Int));
										sqlText.Prepare();
										sqlPolyline.CommandText = "SELECT * FROM BgiEntityPolyline WHERE EntityID = @EntityID";
										sqlPolyline.Parameters.Add(new SqlCeParameter("@EntityID", System.Data.SqlDbType.Int));
										sqlPolyline.Prepare();
										sqlVertex.CommandText = "SELECT * FROM BgiPolylineVertex WHERE EntityID = @EntityID ORDER BY EntityID, VOrder";
										sqlVertex.Parameters.Add(new SqlCeParameter("@EntityID", System.Data.SqlDbType.Int));
										sqlVertex.Prepare();

										// エンティティを読み込み開始
										using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
										{
											while (reader.Read())
											{
												// エンティティの共通情報を読む
												BgiEntityBase ce = ReadEntityBase(reader, layerMap);
												// A row with an unrecognised EntityType is skipped
												// without reading any detail table.
												if (ce == null) { continue; }

												// 種類別固有の特性を読む
												bool doAdd = false;
												switch (ce.Type)
												{
													case CadEntity.EntityType.Point:
														doAdd = ReadEntityPoint(sqlPoint, (BgiEntityPoint)ce);
														break;
													case CadEntity.EntityType.Circle:
														doAdd = ReadEntityCircle(sqlCircle, (BgiEntityCircle)ce);
														break;
													case CadEntity.EntityType.Line:
														doAdd = ReadEntityLine(sqlLine, (BgiEntityLine)ce);
														break;
													case CadEntity.EntityType.Text:
														doAdd = ReadEntityText(sqlText, (BgiEntityText)ce);
														break;
													case CadEntity.EntityType.Polyline:
														doAdd = ReadEntityPolyline(sqlPolyline, (BgiEntityPolyline)ce, sqlVertex);
														break;
													default:
														// 未知のタイプでした
														break;
												}

												// 挿入処理
												if (doAdd)
												{
													// An entity is added only when its detail row was
													// found, and for polylines only when at least two
													// vertices were read.
													bgi.Entities.Add(ce);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		private BgiEntityBase ReadEntityBase(SqlCeDataReader reader, Dictionary<int, BgiLayer> layerMap)
		{
			// 現在の行からエンティティの種類取出し
			BgiEntityBase ce;
			// The stored integer is cast to the enum. Any value other than the five handled types
			// gives null, so the caller skips the row.
			switch ((CadEntity.EntityType)(int)reader["EntityType"])
			{
				case CadEntity.EntityType.Point:
					ce = new BgiEntityPoint();
					break;
				case CadEntity.EntityType.Circle:
					ce = new BgiEntityCircle();
					break;
				case CadEntity.EntityType.Line:
					ce = new BgiEntityLine();
					break;
				case CadEntity.EntityType.Text:
					ce = new BgiEntityText();
					break;
				case CadEntity.EntityType.Polyline:
					ce = new BgiEntityPolyline();
					break;
				default:
					return null;
			}

			// 基本特性の読み込み
			ce.EntityID = (int)reader["EntityID"];
			ce.EOrder = (int)reader["EOrder"];
			ce.ColorCode = (int)reader["ColorCode"];
			ce.LineStyle = (CadEntity.LineStyle)reader["LineStyle"];
			// Throws KeyNotFoundException when the row's LayerID has no matching BgiLayer row.
			ce.Layer = layerMap[(int)reader["LayerID"]];
			ce.SourceType = (SrcEntityType)reader["SourceType"];
			return ce;
		}
		private bool ReadEntityPoint(SqlCeCommand sqlCommand, BgiEntityPoint en)
		{
			bool ok = false;
			// The shared prepared command is reused by overwriting its parameter. Only the first
			// matching row is read, and false is returned when there is none. A NULL Z becomes
			// Distance.DataEmpty, while a NULL in N or E would fail the double cast.
			sqlCommand.Parameters["@EntityID"].Value = en.EntityID;
			using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
			{
				if (reader.Read())
				{
					en.P = new Coordinate((double)reader["N"],
						(double)reader["E"],
						reader["Z"] == DBNull.Value ? Distance.DataEmpty : (double)reader["Z"]);
					ok = true;
				}
			}
			return ok;
		}
		private bool ReadEntityCircle(SqlCeCommand sqlCommand, BgiEntityCircle en)
		{
			bool ok = false;
			sqlCommand.Parameters["@EntityID"].Value = en.EntityID;
			using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
			{
				if (reader.Read())
				{
					// Same pattern as the point reader: a missing detail row gives false, and only
					// CenterZ may be NULL.
					en.Center = new Coordinate((double)reader["CenterN"],
						(double)reader["CenterE"],
						reader["CenterZ"] == DBNull.Value ? Distance.DataEmpty : (double)reader["CenterZ"]);
					en.Radius = (double)reader["Radius"];
					ok = true;
				}
			}
			return ok;
		}
		private bool ReadEntityLine(SqlCeCommand sqlCommand, BgiEntityLine en)
		{
			bool ok = false;
			sqlCommand.Parameters["@EntityID"].Value = en.EntityID;
			using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
			{
				if (reader.Read())
				{
					// Either end point may have a NULL Z. Bulge is cast directly, so it must not
					// be NULL.
					en.P1 = new Coordinate((double)reader["N1"],
						(double)reader["E1"],
						reader["Z1"] == DBNull.Value ? Distance.DataEmpty : (double)reader["Z1"]);
					en.P2 = new Coordinate((double)reader["N2"],
						(double)reader["E2"],
						reader["Z2"] == DBNull.Value ? Distance.DataEmpty : (double)reader["Z2"]);
					en.Bulge = (double)reader["Bulge"];
					ok = true;
				}
			}
			return ok;
		}
		private bool ReadEntityText(SqlCeCommand sqlCommand, BgiEntityText en)
		{
			bool ok = false;
			sqlCommand.Parameters["@EntityID"].Value = en.EntityID;
			using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
			{
				if (reader.Read())
				{
					en.BasePoint = new Coordinate((double)reader["N"],
						(double)reader["E"],
						reader["Z"] == DBNull.Value ? Distance.DataEmpty : (double)reader["Z"]);
					en.Height = (double)reader["Height"];
					// Anchor is unboxed straight into the enum type, with no check that the value
					// is a defined member.
					en.Anchor = (CadTextEntity.AnchorPosition)reader["Anchor"];
					en.RotationAngle = (double)reader["Rotation"];
					en.Text = (string)reader["Text"];
					ok = true;
				}
			}
			return ok;
		}
		private bool ReadEntityPolyline(SqlCeCommand sqlCommand, BgiEntityPolyline en, SqlCeCommand sqlVertex)
		{
			bool ok = false;
			// The chained assignment puts the same EntityID on both the polyline command and the
			// vertex command, so the vertex query below reads this polyline's vertices.
			sqlCommand.Parameters["@EntityID"].Value = sqlVertex.Parameters["@EntityID"].Value = en.EntityID;
			using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(sqlCommand))
			{
				if (reader.Read())
				{
					en.Closed = (bool)reader["Closed"];

					// 頂点を読み込む
					en.Vertices.Clear();
					// Vertices come back sorted by VOrder, so the list keeps the stored vertex
					// order.
					using (SqlCeDataReader vReader = SqlCeCommandTool.ExecuteReader(sqlVertex))
					{
						while (vReader.Read())
						{
							BgiVertex v = new BgiVertex();
							v.VOrder = (int)vReader["VOrder"];
							v.P = new Coordinate((double)vReader["N"],
								(double)vReader["E"],
								vReader["Z"] == DBNull.Value ? Distance.DataEmpty : (double)vReader["Z"]);
							v.Bulge = (double)vReader["Bulge"];
							en.Vertices.Add(v);
						}
					}
					// A polyline with fewer than two vertices is rejected. For example, with one
					// stored vertex the list is emptied and false is returned, so ReadEntities
					// drops the entity.
					if (en.Vertices.Count < 2)
					{
						en.Vertices.Clear();
					}
					else
					{
						ok = true;
					}
				}
			}
			return ok;
		}
		#endregion
	}
}
