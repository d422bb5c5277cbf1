using ObveDex.Mobile.UIParts;
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	#region クラス

	sealed partial class OffsetFromSVForm : BaseFormNextPrevPicture
	{
		#region フィールドコンポーネント

		private System.ComponentModel.IContainer components;
		private BaseGroupBox groupBox;
		private System.Windows.Forms.Label label_P2;
		private System.Windows.Forms.Label label_P1;
		private BaseButton button_P2;
		private BaseButton button_P1;
		private System.Windows.Forms.TextBox textBox_P2;
		private System.Windows.Forms.TextBox textBox_P1;
		private BaseButtonLap button_OK;

		#endregion

		#region メンバ変数

		/// <summary>
		/// データ参照インスタンス
		/// </summary>
		private OffsetData m_Data;

		private OffsetPrmForm m_OffsetPrmForm;
		private MeasureForm m_MeasureFormP1;
		private MeasureForm m_MeasureFormP2;
		private TSRawData m_tsRawDataP1 = new TSRawData();
		private TSRawData m_tsRawDataP2 = new TSRawData();

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private OffsetFromSVForm()
			: base()
		{
			InitializeComponent();

			m_Data = new OffsetData();

			this.SetBitmapAndMsg();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">アプリケーションデータ参照インスタンス</param>
		public OffsetFromSVForm(OffsetData data)
			: base()
		{
			try
			{
				m_Data = data;

				InitializeComponent();

				this.SetButtonInstance();

				this.SetViewData();

				this.SetBitmapAndMsg();
			}
			catch (System.Exception e)
			{
				ObveDex.Mobile.UIParts.ExceptionMessage.Show(e);
			}
		}


		#region Design support

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 

		/// <summary>
		/// デザイナのサポートに必要なメソッドです。
		/// このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetFromSVForm));
			this.groupBox = new BaseGroupBox();
			this.textBox_P2 = new System.Windows.Forms.TextBox();
			this.textBox_P1 = new System.Windows.Forms.TextBox();
			this.button_P2 = new BaseButton();
			this.button_P1 = new BaseButton();
			this.label_P2 = new System.Windows.Forms.Label();
			this.label_P1 = new System.Windows.Forms.Label();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			//
			// pictureBox_Mes
			//
			resources.ApplyResources(this.pictureBox_Mes, "pictureBox_Mes");
			//
			// textBox_Mes
			//
			resources.ApplyResources(this.textBox_Mes, "textBox_Mes");
			//
			// button_First
			//
			resources.ApplyResources(this.button_First, "button_First");
			//
			// button_Second
			//
			resources.ApplyResources(this.button_Second, "button_Second");
			//
			// button_Third
			//
			resources.ApplyResources(this.button_Third, "button_Third");
			//
			// button_Fourth
			//
			resources.ApplyResources(this.button_Fourth, "button_Fourth");
			//
			// panel_Top
			//
			this.panel_Top.Controls.Add(this.groupBox);
			//
			// groupBox
			//
			this.groupBox.Controls.Add(this.textBox_P2);
			this.groupBox.Controls.Add(this.textBox_P1);
			this.groupBox.Controls.Add(this.button_P2);
			this.groupBox.Controls.Add(this.button_P1);
			this.groupBox.Controls.Add(this.label_P2);
			this.groupBox.Controls.Add(this.label_P1);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			//
			// textBox_P2
			//
			this.textBox_P2.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBox_P2, "textBox_P2");
			this.textBox_P2.Name = "textBox_P2";
			this.textBox_P2.ReadOnly = true;
			//
			// textBox_P1
			//
			this.textBox_P1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBox_P1, "textBox_P1");
			this.textBox_P1.Name = "textBox_P1";
			this.textBox_P1.ReadOnly = true;
			//
			// button_P2
			//
			this.button_P2.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Small;
			this.button_P2.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
			resources.ApplyResources(this.button_P2, "button_P2");
			this.button_P2.Name = "button_P2";
			this.button_P2.Click += new System.EventHandler(this.button_P2_Click);
			//
			// button_P1
			//
			this.button_P1.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Small;
			this.button_P1.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
			resources.ApplyResources(this.button_P1, "button_P1");
			this.button_P1.Name = "button_P1";
			this.button_P1.Click += new System.EventHandler(this.button_P1_Click);
			//
			// label_P2
			//
			resources.ApplyResources(this.label_P2, "label_P2");
			this.label_P2.Name = "label_P2";
			//
			// label_P1
			//
			resources.ApplyResources(this.label_P1, "label_P1");
			this.label_P1.Name = "label_P1";
			//
			// OffsetFromSVForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Prev;
			this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Next;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_ofs_ln_selpt";
			this.MenuItemEndVisible = true;
			this.Name = "OffsetFromSVForm";
			this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
			this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Bottom.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// ボタンのインスタンスを設定
		/// </summary>
		private void SetButtonInstance()
		{
			button_OK = ButtonOK;
		}

		/// <summary>
		/// Prevボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Prev_Click(object sender, EventArgs e)
		{
			this.Event_ButtonPrev_Click(sender, e);
		}

		/// <summary>
		/// Nextボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Next_Click(object sender, EventArgs e)
		{
			this.Event_ButtonNext_Click(sender, e);
		}

		/// <summary>
		/// 点1ボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_P1_Click(object sender, EventArgs e)
		{
			this.Event_ButtonP1_Click(sender, e);
		}

		/// <summary>
		/// 点2ボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_P2_Click(object sender, EventArgs e)
		{
			this.Event_ButtonP2_Click(sender, e);
		}
		#endregion

		#endregion
	}

	#endregion
}
