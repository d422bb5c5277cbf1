/*
 * Records angle-distance stakeout measurements. OK opens the shared recording module for the
 * stakeout info. When its record button is pressed, the callback copies the chosen point name into
 * the measured coordinate and writes a log entry against the current station. It then shows a
 * recorded message, advances the stakeout point name and closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	internal sealed class  AngleDistStakeoutMeasureForm : StakeoutMeasureForm
	{
		#region コンポーネント
		private System.ComponentModel.IContainer components;

		private void form_ButtonOK_Click(
			object sender,
			EventArgs e)
		{
			Event_ButtonOK_Click (
				sender,
				e) ;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AngleDistStakeoutMeasureForm));
            this.panel_Back.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            // 
            // label_Info4
            // 
            resources.ApplyResources(this.label_Info4, "label_Info4");
            // 
            // label_Info3
            // 
            resources.ApplyResources(this.label_Info3, "label_Info3");
            // 
            // label_Info2
            // 
            resources.ApplyResources(this.label_Info2, "label_Info2");
            // 
            // label_Info1
            // 
            resources.ApplyResources(this.label_Info1, "label_Info1");
            // 
            // label_Data4
            // 
            resources.ApplyResources(this.label_Data4, "label_Data4");
            // 
            // label_Data3
            // 
            resources.ApplyResources(this.label_Data3, "label_Data3");
            // 
            // label_Data2
            // 
            resources.ApplyResources(this.label_Data2, "label_Data2");
            // 
            // label_Data1
            // 
            resources.ApplyResources(this.label_Data1, "label_Data1");
            // 
            // label_Title4
            // 
            resources.ApplyResources(this.label_Title4, "label_Title4");
            // 
            // label_Title3
            // 
            resources.ApplyResources(this.label_Title3, "label_Title3");
            // 
            // label_Title2
            // 
            resources.ApplyResources(this.label_Title2, "label_Title2");
            // 
            // label_Title1
            // 
            resources.ApplyResources(this.label_Title1, "label_Title1");
            // 
            // button_View
            // 
            resources.ApplyResources(this.button_View, "button_View");
            // 
            // pictureBox_Title4
            // 
            resources.ApplyResources(this.pictureBox_Title4, "pictureBox_Title4");
            // 
            // pictureBox_Title3
            // 
            resources.ApplyResources(this.pictureBox_Title3, "pictureBox_Title3");
            // 
            // pictureBox_Title2
            // 
            resources.ApplyResources(this.pictureBox_Title2, "pictureBox_Title2");
            // 
            // pictureBox_Title1
            // 
            resources.ApplyResources(this.pictureBox_Title1, "pictureBox_Title1");
            // 
            // label_Message
            // 
            resources.ApplyResources(this.label_Message, "label_Message");
            // 
            // pictureBox_Data1
            // 
            resources.ApplyResources(this.pictureBox_Data1, "pictureBox_Data1");
            // 
            // pictureBox_Data2
            // 
            resources.ApplyResources(this.pictureBox_Data2, "pictureBox_Data2");
            // 
            // pictureBox_Data3
            // 
            resources.ApplyResources(this.pictureBox_Data3, "pictureBox_Data3");
            // 
            // pictureBox_Data4
            // 
            resources.ApplyResources(this.pictureBox_Data4, "pictureBox_Data4");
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
            // AngleDistStakeoutMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
            resources.ApplyResources(this, "$this");
            this.Name = "AngleDistStakeoutMeasureForm";
            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        #region コンストラクタ
        public AngleDistStakeoutMeasureForm()
		{
            InitializeComponent();
		}
		/// <summary>
		/// 情報保存先の BaseStakeoutDataを指定する
		/// </summary>
		/// <param name="data"></param>
		public AngleDistStakeoutMeasureForm(
			AngleDistData data) : 
			base(
			data)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
            InitializeComponent();			

			// Set after the base constructor, which receives the same data object.
			this.m_Data = data;
		}
		#endregion

		#region メンバー変数
		AngleDistData m_Data;	// 角度距離用データ
		#endregion

		#region 各コンポーネントのイベントハンドラ
		private void Event_ButtonOK_Click(
			object sender,
			EventArgs e)
		{
			try
			{
				// 共通の記録処理モジュール呼び出し
				Module(
					m_Data.StakeoutInfo, 
					CoordinateControl.StakeoutType.PlatformStakeout,
					new EventHandler(recordForm_ButtonOK_Clicked),
                    null);

			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		void recordForm_ButtonOK_Clicked(
			object sender,
			EventArgs e)
		{
			try
			{
				// sender must be a RecordSuperClass; any other type throws, and the exception is
				// caught and shown.
				CoordinateControlEx.RecordSuperClass cntrl
					= (CoordinateControlEx.RecordSuperClass)sender;
				// コントロールからのデータを記録座標に格納する
				this.StakeoutInfo.MeasureCoordinate.PointName = cntrl.CoordinateControlEx.RecordedPointName;
				RecordModule(this.StakeoutInfo);
				// 杭打ちフォームを閉じる
				this.Close();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 記録操作共通メソッド
		private void RecordModule(
			BaseStakeoutInfo stakeoutInfo
			)
		{
			// Record is forced to true before logging, whatever its earlier value.
			stakeoutInfo.Record=true;//念のため
			AngleDstnStakeoutLog(stakeoutInfo,stakeoutInfo.MeasureCoordinate);
			MesBoxTimerFormEx.ShowRecordedMessage();
			// The next name is derived from the one just recorded, after the log entry is written.
			m_Data.IncrementStakeoutPoineName(
				stakeoutInfo.MeasureCoordinate.PointName);
		}
		/// <summary>
		///  角度距離杭打ち記録
		/// </summary>
		/// <param name="stakeoutInfo"></param>
		/// <param name="coord"></param>
		private void AngleDstnStakeoutLog(
			BaseStakeoutInfo stakeoutInfo,
			SurveyCoordinate coord)
		{
			// The entry uses the data center's log writer and current station, and pairs the
			// target coordinate, the raw instrument data and the measured coordinate.
			LogRecord log = new LogRecord(
				this.m_Data.DataCenter.LogWriter,this.m_Data.DataCenter.CurrentStation);
			log.LogChildStkAngldstn(
				stakeoutInfo.StakeoutCoordinate,
				stakeoutInfo.TsRawData,
				coord);
		}
		#endregion
	}
}
