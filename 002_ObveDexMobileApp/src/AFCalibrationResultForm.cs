/*
 * Shows the offset and magnification that a calibration run produced, and lets the user either
 * send them on or go back and measure again. The first data-backed instance reads this page's
 * texts from the ResultForm XML section into the shared Resource store, and every instance copies
 * them onto its labels and buttons. Each time the page loads it formats the current values from
 * the shared calibration data. OK enables automatic focus calibration, sends offset and magnify
 * through tsControl and closes all pages, while Redo returns to the first measurement page.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// オートフォーカス校正結果ページ
	/// </summary>
	internal class AFCalibrationResultForm : BaseAFCalibrationForm
	{

		#region フィールド

		/// <summary>Xmlファイルを読んだかどうかのフラグ(２回以上読まないように)</summary>
		private static bool m_ReadFlag = false;

		#endregion

		#region 画面パーツ

		/// <summary>必須のデザイナ変数です。</summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>倍率アイコン</summary>
		protected ObveDex.Mobile.UIParts.BasePictureBox pictureBox_TitleMagnify;
		/// <summary>倍率値</summary>
		protected System.Windows.Forms.Label label_DataMagnify;
		/// <summary>倍率</summary>
		protected System.Windows.Forms.Label label_Magnify;
		/// <summary>
		/// Redo button, whose Click is wired to button_Redo_Click in InitializeComponent.
		/// </summary>
		private ObveDex.Mobile.UIParts.BaseButton button_Redo;
		/// <summary>オフセットアイコン</summary>
		protected ObveDex.Mobile.UIParts.BasePictureBox pictureBox_TitleOffset;
		/// <summary>オフセット値</summary>
		protected System.Windows.Forms.Label label_DataOffset;
		/// <summary>オフセット</summary>
		protected System.Windows.Forms.Label label_Offset;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public AFCalibrationResultForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// 初期化
			Init();
		}

		/// <summary>
		/// 公開コンストラクタ
		/// </summary>
		/// <param name="data">校正 管理情報</param>
		public AFCalibrationResultForm(AFCalibrationData data) : base(data)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// 初期化
			Init();

			// １回だけそれぞれの文字列を取得する
			if (m_ReadFlag == false)
			{
				// Each ReadData call names one section and hands its nodes to the given callback,
				// which stores matching strings in Resource by index.
				MyXMLDocumentRead_AFCalib reader = new MyXMLDocumentRead_AFCalib("ResultForm");
				reader.ReadData("Help", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(this.ReadHelp));
				reader.ReadData("Label", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(this.ReadLabel));
				reader.ReadData("Message", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(this.ReadMessage));
				reader.ReadData("Button", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(this.ReadButton));

				// The flag is static, so the XML is read once for all instances. It is set only
				// after all four sections are read, so an exception partway through leaves it
				// false and the next construction reads again.
				m_ReadFlag = true;
			}

			// ラベルに文字列を設定する
			label_Offset.Text				= Resource.GetString(Resource.MessageIndex.Title_Ofs);			// オフセット
			label_Magnify.Text				= Resource.GetString(Resource.MessageIndex.Title_Mag);			// 倍率

			button_Redo.Text				= Resource.GetString(Resource.MessageIndex.Btn_ResultForm_Redo);	    // やり直し
			ButtonOK.Text					= Resource.GetString(Resource.MessageIndex.Btn_ResultForm_OK);	// OK

			// The message box shows the success help text in place of the designer default.
			textBox_Mes.Text				= Resource.GetString(Resource.MessageIndex.Help_CalibSucceeded);
		}

		#endregion

		#region 初期化処理

		/// <summary>
		/// 初期化処理
		/// </summary>
		private void Init()
		{
			// Icon backgrounds follow the form colour, and SetBackColor keeps them in step when
			// the colour changes later.
			pictureBox_TitleOffset.BackColor		= this.BackColor;
			pictureBox_TitleMagnify.BackColor		= this.BackColor;

			pictureBox_TitleOffset.Icon				= AppResources.LoadIcon(IconType.ReadingWhite);
			pictureBox_TitleMagnify.Icon			= AppResources.LoadIcon(IconType.ReadingWhite);
		}

		#endregion

		#region オーバーライド関数

		/// <summary>
		/// 画面表示時に呼ばれる
		/// </summary>
		protected override void OnPageLoad()
		{
			// 基底クラスの設定を実行
			base.OnPageLoad();

			// オフセット
			label_DataOffset.Text					= Data.Offset.ToString();

			// 倍率
			label_DataMagnify.Text					= Data.Magnify.ToString("F4");
		}

		#region Xmlファイル読込み

		/// <summary>
		/// ヘルプ文字列を読み込む
		/// </summary>
		/// <param name="reader">Nodeへの参照</param>
		private void ReadHelp(System.Xml.XmlNode reader)
		{
			// Only a node named Help_CalibSucceeded is stored; other node names in the Help
			// section are ignored.
			if(reader.Name.Equals("Help_CalibSucceeded"))	Resource.SetString(Resource.MessageIndex.Help_CalibSucceeded, reader);
		}

		/// <summary>
		/// ラベル文字列を読み込む
		/// </summary>
		/// <param name="reader">Nodeへの参照</param>
		private void ReadLabel(XmlNode reader)
		{
			if (reader.Name.Equals("Title_Ofs")) Resource.SetString(Resource.MessageIndex.Title_Ofs, reader);
			if (reader.Name.Equals("Title_Mag")) Resource.SetString(Resource.MessageIndex.Title_Mag, reader);
		}

		/// <summary>
		/// メッセージ文字列を読み込む
		/// </summary>
		/// <param name="reader">Nodeへの参照</param>
		private void ReadMessage(XmlNode reader)
		{
		}

		/// <summary>
		/// ボタンのテキスト文字列を読み込む
		/// </summary>
		/// <param name="reader">Nodeへの参照</param>
		private void ReadButton(XmlNode reader)
		{
			// Node names are matched exactly, and each known name sets one Resource index.
			if (reader.Name.Equals("Redo")) Resource.SetString(Resource.MessageIndex.Btn_ResultForm_Redo, reader);
			if (reader.Name.Equals("OK")) Resource.SetString(Resource.MessageIndex.Btn_ResultForm_OK, reader);
		}		
		
		
		#endregion // Xmlファイル読込み

		/// <summary>
		/// 画面背景色変更
		/// </summary>
		/// <param name="color"></param>
		protected override void SetBackColor(System.Drawing.Color color)
		{
			// The base colours are applied first, then this page's offset and magnify labels and
			// icons get the same colour.
			base.SetBackColor(color);

			label_DataOffset.BackColor				= color;
			label_Offset.BackColor				= color;
			pictureBox_TitleOffset.BackColor		= color;

			label_DataMagnify.BackColor				= color;
			label_Magnify.BackColor				= color;
			pictureBox_TitleMagnify.BackColor		= color;
		}

		/// <summary>
		/// タイトルのアイコン表示
		/// </summary>
		protected override void SetTitleIcon()
		{
			base.SetTitleIcon();

			// Each title icon is repositioned against its own label, offset and magnify
			// separately.
			PictureBoxReLocation(pictureBox_TitleOffset, label_Offset);
			PictureBoxReLocation(pictureBox_TitleMagnify, label_Magnify);
		}

		#endregion

		#region コントロールイベント処理

		/// <summary>
		/// やり直しボタンクリック処理
		/// </summary>
		/// <param name="sender">イベント送出元</param>
		/// <param name="e">イベント引数</param>
		private void button_Redo_Click(object sender, System.EventArgs e)
		{
			// Any failure while switching pages is shown to the user instead of escaping the click
			// handler.
			try
			{
				// 校正ページに移動する
				Data.MoveToTheP1MsrPage(this,false);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// OKボタンクリック処理
		/// </summary>
		/// <param name="sender">イベント送出元</param>
		/// <param name="e">イベント引数</param>
		private void AFCalibrationResultForm_ButtonOKClick(object sender, System.EventArgs e)
		{
			// Automatic calibration is enabled before the result is sent, and the pages close only
			// if both calls succeed. An exception skips CloseAll and is reported, leaving the
			// result page open.
			try
			{
				// オートフォーカス校正を有効にする
				tsControl.EnableFocusAutoCalibration(true);

				// 校正結果を送る
				TSControl.TFocusCalibResult FocusCalib;
				// The struct local is filled field by field from the shared data before it is
				// passed to SetFocusCalibrationResult.
				FocusCalib.nCountOffset = Data.Offset;
				FocusCalib.dMagnify = Data.Magnify;
				tsControl.SetFocusCalibrationResult(FocusCalib);

				// 各ページを閉じる
				CloseAll(true);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// Dispose関数
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal, while the base dispose
			// always runs.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designerで追加

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。 
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFCalibrationResultForm));
            this.pictureBox_TitleMagnify = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.label_DataMagnify = new System.Windows.Forms.Label();
            this.label_Magnify = new System.Windows.Forms.Label();
            this.button_Redo = new ObveDex.Mobile.UIParts.BaseButton();
            this.pictureBox_TitleOffset = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.label_DataOffset = new System.Windows.Forms.Label();
            this.label_Offset = new System.Windows.Forms.Label();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Mes
            // 
            this.pictureBox_Mes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.pictureBox_Mes.Visible = false;
            // 
            // textBox_Mes
            // 
            this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.textBox_Mes.Location = new System.Drawing.Point(0, 0);
            this.textBox_Mes.Size = new System.Drawing.Size(240, 80);
            this.textBox_Mes.Text = "Calibration succeeded.\r\nTap OK to save.";
            // 
            // button_First
            // 
            this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // button_Second
            // 
            this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // button_Third
            // 
            this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // button_Fourth
            // 
            this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.pictureBox_TitleMagnify);
            this.panel_Top.Controls.Add(this.pictureBox_TitleOffset);
            this.panel_Top.Controls.Add(this.label_DataMagnify);
            this.panel_Top.Controls.Add(this.label_Magnify);
            this.panel_Top.Controls.Add(this.button_Redo);
            this.panel_Top.Controls.Add(this.label_DataOffset);
            this.panel_Top.Controls.Add(this.label_Offset);
            this.panel_Top.Controls.SetChildIndex(this.label_Offset, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_DataOffset, 0);
            this.panel_Top.Controls.SetChildIndex(this.button_Redo, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_Magnify, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_DataMagnify, 0);
            this.panel_Top.Controls.SetChildIndex(this.pictureBox_TitleOffset, 0);
            this.panel_Top.Controls.SetChildIndex(this.pictureBox_TitleMagnify, 0);
            // 
            // pictureBox_TitleMagnify
            // 
            this.pictureBox_TitleMagnify.Icon = ((System.Drawing.Icon)(resources.GetObject("pictureBox_TitleMagnify.Icon")));
            this.pictureBox_TitleMagnify.Location = new System.Drawing.Point(125, 63);
            this.pictureBox_TitleMagnify.Name = "pictureBox_TitleMagnify";
            this.pictureBox_TitleMagnify.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_TitleMagnify.TabIndex = 118;
            // 
            // label_DataMagnify
            // 
            this.label_DataMagnify.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            this.label_DataMagnify.Location = new System.Drawing.Point(150, 59);
            this.label_DataMagnify.Name = "label_DataMagnify";
            this.label_DataMagnify.Size = new System.Drawing.Size(94, 30);
            this.label_DataMagnify.Text = "1.000";
            this.label_DataMagnify.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Magnify
            // 
            this.label_Magnify.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.label_Magnify.Location = new System.Drawing.Point(5, 63);
            this.label_Magnify.Name = "label_Magnify";
            this.label_Magnify.Size = new System.Drawing.Size(120, 26);
            this.label_Magnify.Text = "Magnify";
            // 
            // button_Redo
            // 
            this.button_Redo.ButtonType = ObveDex.Mobile.UIParts.ButtonType.OnTouch;
            this.button_Redo.Icon_Disable = null;
            this.button_Redo.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Top;
            this.button_Redo.Location = new System.Drawing.Point(240, 96);
            this.button_Redo.Name = "button_Redo";
            this.button_Redo.Size = new System.Drawing.Size(54, 33);
            this.button_Redo.TabIndex = 117;
            this.button_Redo.Text = "Redo";
            this.button_Redo.Click += new System.EventHandler(this.button_Redo_Click);
            // 
            // pictureBox_TitleOffset
            // 
            this.pictureBox_TitleOffset.Icon = ((System.Drawing.Icon)(resources.GetObject("pictureBox_TitleOffset.Icon")));
            this.pictureBox_TitleOffset.Location = new System.Drawing.Point(125, 24);
            this.pictureBox_TitleOffset.Name = "pictureBox_TitleOffset";
            this.pictureBox_TitleOffset.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_TitleOffset.TabIndex = 116;
            // 
            // label_DataOffset
            // 
            this.label_DataOffset.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            this.label_DataOffset.Location = new System.Drawing.Point(150, 20);
            this.label_DataOffset.Name = "label_DataOffset";
            this.label_DataOffset.Size = new System.Drawing.Size(94, 30);
            this.label_DataOffset.Text = "0";
            this.label_DataOffset.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Offset
            // 
            this.label_Offset.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.label_Offset.Location = new System.Drawing.Point(5, 24);
            this.label_Offset.Name = "label_Offset";
            this.label_Offset.Size = new System.Drawing.Size(120, 26);
            this.label_Offset.Text = "Offset";
            // 
            // AFCalibrationResultForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Name = "AFCalibrationResultForm";
            this.ButtonOKClick += new System.EventHandler(this.AFCalibrationResultForm_ButtonOKClick);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

	}
}
