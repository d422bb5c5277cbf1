using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// 2D/3Dポリライン頂点クラス
	/// </summary>
	internal class DxfVertex
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DxfVertex()
		{
			// A default vertex has an empty point, zero bulge and no flags.
			P = Value3D.Empty;
			Bulge = 0.0;
			Flags = DxfVertexFlags.None;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="p"></param>
		public DxfVertex(Value3D p)
		{
			P = p;
			Bulge = 0.0;
			Flags = DxfVertexFlags.None;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="p"></param>
		/// <param name="bulge"></param>
		/// <param name="flags"></param>
		public DxfVertex(Value3D p, double bulge, DxfVertexFlags flags)
		{
			P = p;
			Bulge = bulge;
			Flags = flags;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public DxfVertex(DxfVertex rhs)
		{
			// The copy is shallow: P is a Value3D and is taken as is.
			P = rhs.P;
			Bulge = rhs.Bulge;
			Flags = rhs.Flags;
		}

		/// <summary>
		/// 座標を設定・取得
		/// </summary>
		public Value3D P { get; set; }

		/// <summary>
		/// 近接する次の頂点との角度、バルジを設定・取得
		/// </summary>
		public double Bulge { get; set; }

		/// <summary>
		/// 頂点フラグを設定・取得
		/// </summary>
		public DxfVertexFlags Flags { get; set; }
	}
}
