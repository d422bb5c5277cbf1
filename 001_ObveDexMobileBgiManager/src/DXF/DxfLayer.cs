namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Layer definition read from the DXF LAYER table. A new instance is visible and solid with ID
	/// -1.
	/// </summary>
	class DxfLayer
	{
		/// <summary>
		/// デフォルト コンストラクタ。
		/// </summary>
		public DxfLayer()
		{
			this.Name = "";
			this.ColorCode = DxfColorCode.DEFAULT;
			this.LineStyle = DxfLineStyle.SOLID;
			this.Visible = true;
			// -1 marks a layer that has not yet been given an ID.
			this.ID = -1;
		}

		#region プロパティ
		/// <summary>
		/// レイヤー名
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 色情報
		/// </summary>
		public DxfColorCode ColorCode { get; set; }
		/// <summary>
		/// 線スタイル
		/// </summary>
		public DxfLineStyle LineStyle { get; set; }
		/// <summary>
		/// 表示可否フラグ
		/// </summary>
		public bool Visible { get; set; }
		/// <summary>
		/// レイヤーのID
		/// </summary>
		public int ID { get; set; }
		#endregion
	}
}
