using System;
using System.Collections.Generic;
using System.Linq;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.BgiManager
{
	/// <summary>
	/// BGIデータ構造体定義クラス
	/// </summary>
	public class BgiData
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiData()
		{
			Layers = new List<BgiLayer>();
			Entities = new List<BgiEntityBase>();
		}

		/// <summary>
		///  コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiData(BgiData rhs)
		{
			// レイヤ
			Layers = new List<BgiLayer>(rhs.Layers.Count);
			// Layers are copied one by one, and each copied entity's Layer is pointed at the
			// matching copy.
			Dictionary<BgiLayer, BgiLayer> layerMap = new Dictionary<BgiLayer, BgiLayer>();
			foreach (BgiLayer lt in rhs.Layers)
			{
				BgiLayer nl = new BgiLayer(lt);
				layerMap[lt] = nl;
				Layers.Add(nl);
			}

			// エンティティ
			Entities = new List<BgiEntityBase>(rhs.Entities.Count);
			foreach (BgiEntityBase et in rhs.Entities)
			{
				BgiEntityBase t = null;
				// Only the five known entity types can be copied. Any other Type throws
				// NotSupportedException.
				switch (et.Type)
				{
					case CadEntity.EntityType.Point:
						t = new BgiEntityPoint((BgiEntityPoint)et);
						break;
					case CadEntity.EntityType.Circle:
						t = new BgiEntityCircle((BgiEntityCircle)et);
						break;
					case CadEntity.EntityType.Line:
						t = new BgiEntityLine((BgiEntityLine)et);
						break;
					case CadEntity.EntityType.Text:
						t = new BgiEntityText((BgiEntityText)et);
						break;
					case CadEntity.EntityType.Polyline:
						t = new BgiEntityPolyline((BgiEntityPolyline)et);
						break;
					default:
						throw new NotSupportedException();
				}
				BgiLayer ml;
				if (t.Layer != null && layerMap.TryGetValue(t.Layer, out ml))
					t.Layer = ml;
				Entities.Add(t);
			}
		}

		/// <summary>
		/// レイヤ配列
		/// </summary>
		public List<BgiLayer> Layers { get; internal set; }

		/// <summary>
		/// エンティティ配列
		/// </summary>
		public List<BgiEntityBase> Entities { get; internal set; }

		/// <summary>
		/// CADデータ登録処理
		/// </summary>
		/// <param name="cad">CadControl</param>
		public void ToCadData(CadControl cad)
		{
			// Layers are registered first so entities can refer to them by name when added.
			ToCadLayer(cad);
			ToCadEntity(cad);
		}

		/// <summary>
		/// CADデータ登録処理(Layer)
		/// </summary>
		/// <param name="cad">CadControl</param>
		private void ToCadLayer(CadControl cad)
		{
			foreach (BgiLayer lt in Layers)
			{
				CadLayer cadLayer = new CadLayer(lt.Name, lt.ColorCode, lt.LineStyle, lt.Visible);

				// 0レイヤは編集する
				if (cadLayer.Name == "0")
				{
					cad.EditLayer(cadLayer);
					continue;
				}

				// 登録
				cad.AddLayer(cadLayer);
			}
		}

		/// <summary>
		/// CADデータ登録処理(Entity)
		/// </summary>
		/// <param name="cad">CadControl</param>
		private void ToCadEntity(CadControl cad)
		{
			foreach (BgiEntityBase et in Entities)
			{
				// An entity whose Type matches no case is skipped without error.
				switch (et.Type)
				{
					// 点
					case CadEntity.EntityType.Point:
						BgiEntityPoint sp = (BgiEntityPoint)et;
						// Every entity's Layer must be non-null, since its Name is read for each
						// type.
						CadPointEntity cp = new CadPointEntity(sp.P, "");
						cp.Layer = sp.Layer.Name;
						cp.ColorNumber = sp.ColorCode;
						cad.AddEntity(cp);
						break;

					// 円
					case CadEntity.EntityType.Circle:
						BgiEntityCircle sc = (BgiEntityCircle)et;
						CadCircleEntity cc = new CadCircleEntity(sc.Center, sc.Radius);
						cc.Layer = sc.Layer.Name;
						cc.ColorNumber = sc.ColorCode;
						cc.LineStyle = sc.LineStyle;
						cad.AddEntity(cc);
						break;

					// 線
					case CadEntity.EntityType.Line:
						BgiEntityLine sl = (BgiEntityLine)et;
						CadLineEntity cl = new CadLineEntity(sl.P1, sl.P2);
						cl.Layer = sl.Layer.Name;
						cl.ColorNumber = sl.ColorCode;
						cl.LineStyle = sl.LineStyle;
						cl.Bulge = sl.Bulge;
						cad.AddEntity(cl);
						break;

					// 文字列
					case CadEntity.EntityType.Text:
						BgiEntityText st = (BgiEntityText)et;
						CadTextEntity ct = new CadTextEntity(st.BasePoint, st.Text, st.Height);
						ct.Layer = st.Layer.Name;
						ct.ColorNumber = st.ColorCode;
						ct.Rotation = st.RotationAngle;
						ct.Anchor = st.Anchor;
						cad.AddEntity(ct);
						break;

					// ポリライン(エンティティ＋頂点)
					case CadEntity.EntityType.Polyline:
						BgiEntityPolyline sple = (BgiEntityPolyline)et;
						CadPolylineEntity cple = new CadPolylineEntity();
						cple.Layer = sple.Layer.Name;
						cple.ColorNumber = sple.ColorCode;
						cple.LineStyle = sple.LineStyle;
						// The polyline header is added first and its vertices follow as separate
						// entities, so the view groups vertices by their order after the header.
						cad.AddEntity(cple);
						// 頂点情報
						foreach (BgiVertex sv in sple.Vertices)
						{
							CadVertexEntity cv = new CadVertexEntity(sv.P);
							cv.Layer = cple.Layer;
							cv.ColorNumber = cple.ColorNumber;
							cv.Bulge = sv.Bulge;
							cad.AddEntity(cv);
						}
						// A closed polyline is emitted with the first vertex repeated at the end,
						// so 3 stored vertices give 4 vertex entities. This throws when Vertices
						// is empty.
						if (sple.Closed)
						{
							BgiVertex sv = sple.Vertices[0];
							CadVertexEntity cv = new CadVertexEntity(sv.P);
							cv.Layer = cple.Layer;
							cv.ColorNumber = cple.ColorNumber;
							cv.Bulge = sv.Bulge;
							cad.AddEntity(cv);
						}
						break;
				}
			}
		}
	}


	/// <summary>
	/// DXFレイヤー定義クラス
	/// </summary>
	public class BgiLayer
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiLayer()
		{
			// 初期化
			LayerID = -1;
			Name = "";
			// A new layer defaults to color 7, visible and with the default line style. LayerID -1
			// marks it as not yet stored.
			ColorCode = 7;
			LineStyle = CadLayer.DefaultLineStyle;
			Visible = true;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">rhs</param>
		public BgiLayer(BgiLayer rhs)
		{
			LayerID = rhs.LayerID;
			Name = rhs.Name;
			ColorCode = rhs.ColorCode;
			LineStyle = rhs.LineStyle;
			Visible = rhs.Visible;
		}

		/// <summary>
		/// レイヤー名を設定・取得
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// カラーコードを設定・取得
		/// </summary>
		public int ColorCode { get; set; }

		/// <summary>
		/// 線種番号を設定・取得
		/// </summary>
		public CadEntity.LineStyle LineStyle { get; set; }

		/// <summary>
		/// 表示・非表示を設定・取得
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// Layer ID
		/// </summary>
		public int LayerID { get; internal set; }

		/// <summary>
		/// BGI ID
		/// </summary>
		public int BgiID { get; internal set; }
	}


	/// <summary>
	/// BGIエンティティデータ定義クラス
	/// </summary>
	public abstract class BgiEntityBase
	{
		/// <summary>
		/// Type
		/// </summary>
		public abstract CadEntity.EntityType Type { get; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiEntityBase()
		{
			// EOrder and EntityID of -1 mark an entity not yet stored. Layer starts as null and
			// must be set before ToCadData.
			EOrder = -1;
			ColorCode = 0;
			LineStyle = CadEntity.DefaultLineStyle;
			Layer = null;
			SourceType = SrcEntityType.None;
			EntityID = -1;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiEntityBase(BgiEntityBase rhs)
		{
			EOrder = rhs.EOrder;
			ColorCode = rhs.ColorCode;
			LineStyle = rhs.LineStyle;
			Layer = rhs.Layer;
			SourceType = rhs.SourceType;
			EntityID = rhs.EntityID;
		}

		/// <summary>
		/// エンティティ順序を設定・取得
		/// </summary>
		public int EOrder { get; set; }

		/// <summary>
		/// カラーコードを設定・取得
		/// </summary>
		public int ColorCode { get; set; }

		/// <summary>
		/// 線種を設定・取得
		/// </summary>
		public CadEntity.LineStyle LineStyle { get; set; }

		/// <summary>
		/// レイヤを設定・取得
		/// </summary>
		public BgiLayer Layer { get; set; }

		/// <summary>
		/// 読み込み元を設定・取得
		/// </summary>
		public SrcEntityType SourceType { get; set; }

		/// <summary>
		/// Entity ID
		/// </summary>
		internal int EntityID { get; set; }
	}


	/// <summary>
	/// BGI点クラス
	/// </summary>
	public class BgiEntityPoint : BgiEntityBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiEntityPoint()
		{
			P = new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiEntityPoint(BgiEntityPoint rhs)
			: base(rhs)
		{
			P = rhs.P;
		}

		/// <summary>
		/// 点の座標値を設定・取得
		/// </summary>
		public Coordinate P { get; set; }


		/// <summary>
		/// Type
		/// </summary>
		public override CadEntity.EntityType Type
		{
			get { return CadEntity.EntityType.Point; }
		}
	}


	/// <summary>
	/// BGI円クラス
	/// </summary>
	public class BgiEntityCircle : BgiEntityBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiEntityCircle()
		{
			Center = new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);
			Radius = 0;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiEntityCircle(BgiEntityCircle rhs)
			: base(rhs)
		{
			Center = rhs.Center;
			Radius = rhs.Radius;
		}

		/// <summary>
		/// 中心座標値を設定・取得
		/// </summary>
		public Coordinate Center { get; set; }

		/// <summary>
		/// 半径を設定・取得
		/// </summary>
		public double Radius { get; set; }

		/// <summary>
		/// Type
		/// </summary>
		public override CadEntity.EntityType Type
		{
			get { return CadEntity.EntityType.Circle; }
		}
	}


	/// <summary>
	/// BGI線クラス
	/// </summary>
	public class BgiEntityLine : BgiEntityBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiEntityLine()
		{
			P1 = new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);
			P2 = new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);
			Bulge = 0.0;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiEntityLine(BgiEntityLine rhs)
			: base(rhs)
		{
			P1 = rhs.P1;
			P2 = rhs.P2;
			Bulge = rhs.Bulge;
		}

		/// <summary>
		/// 始点座標値を設定・取得
		/// </summary>
		public Coordinate P1 { get; set; }

		/// <summary>
		/// 終点座標値を設定・取得
		/// </summary>
		public Coordinate P2 { get; set; }

		/// <summary>
		/// 始点から見た終点までの角度、バルジを設定・取得
		/// </summary>
		public double Bulge { get; set; }

		/// <summary>
		/// Type
		/// </summary>
		public override CadEntity.EntityType Type
		{
			get { return CadEntity.EntityType.Line; }
		}
	}


	/// <summary>
	/// BGI文字列クラス
	/// </summary>
	public class BgiEntityText : BgiEntityBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiEntityText()
		{
			BasePoint = new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);
			Height = 0.0;
			Anchor = CadTextEntity.AnchorPosition.MiddleMiddle;
			RotationAngle = 0.0;
			Text = "";
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiEntityText(BgiEntityText rhs)
			: base(rhs)
		{
			BasePoint = rhs.BasePoint;
			Height = rhs.Height;
			Anchor = rhs.Anchor;
			RotationAngle = rhs.RotationAngle;
			Text = rhs.Text;
		}

		/// <summary>
		/// 基点座標値を設定・取得
		/// </summary>
		public Coordinate BasePoint { get; set; }

		/// <summary>
		/// 文字高度値を設定・取得
		/// </summary>
		public double Height { get; set; }

		/// <summary>
		/// 文字列のアンカー位置を設定・取得
		/// </summary>
		public CadTextEntity.AnchorPosition Anchor { get; set; }

		/// <summary>
		/// 回転角度を設定・取得
		/// </summary>
		public double RotationAngle { get; set; }

		/// <summary>
		/// 文字列を設定・取得
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Type
		/// </summary>
		public override CadEntity.EntityType Type
		{
			get { return CadEntity.EntityType.Text; }
		}
	}


	/// <summary>
	/// BGI2Dポリラインクラス
	/// </summary>
	public class BgiEntityPolyline : BgiEntityBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiEntityPolyline()
		{
			Vertices = new List<BgiVertex>();
			Closed = false;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiEntityPolyline(BgiEntityPolyline rhs)
			: base(rhs)
		{
			Vertices = new List<BgiVertex>(rhs.Vertices.Count);
			foreach (BgiVertex bv in rhs.Vertices)
				Vertices.Add(new BgiVertex(bv));
			Closed = rhs.Closed;
		}

		/// <summary>
		/// 頂点座標リストを設定・取得
		/// </summary>
		public List<BgiVertex> Vertices { get; set; }

		/// <summary>
		/// 始点と終点をつなげるかどうかを設定・取得
		/// </summary>
		public bool Closed { get; set; }

		/// <summary>
		/// Type
		/// </summary>
		public override CadEntity.EntityType Type
		{
			get { return CadEntity.EntityType.Polyline; }
		}
	}


	/// <summary>
	/// BGIポリライン頂点クラス
	/// </summary>
	public class BgiVertex
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BgiVertex()
		{
			// VOrder of -1 marks a vertex with no stored order yet.
			VOrder = -1;
			P = new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);
			Bulge = 0.0;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public BgiVertex(BgiVertex rhs)
		{
			VOrder = rhs.VOrder;
			P = rhs.P;
			Bulge = rhs.Bulge;
		}

		/// <summary>
		/// 頂点順序
		/// </summary>
		public int VOrder { get; set; }

		/// <summary>
		/// 座標値を設定・取得
		/// </summary>
		public Coordinate P { get; set; }

		/// <summary>
		/// 近接する次の頂点との角度、バルジを設定・取得
		/// </summary>
		public double Bulge { get; set; }
	}
}
