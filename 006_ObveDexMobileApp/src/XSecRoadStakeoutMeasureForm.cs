/*
 * A stake-out measuring form for the cross-section centre line; its OK button records the current
 * shot as a cross-section point using XSecRoadMeasureForm's static helpers. Each click works out
 * its own cross-section result, picks a point name not yet used in the XSecRoad coordinate list,
 * logs the point, then returns to the page form held in XSecRoadStakeoutData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.SharedData;
using ObveDex.Mobile.UIParts;

using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	///  [計測-杭打ち-横断中心線杭打ち] 横断中心線杭打ち 計測 郡フォーム
	/// </summary>
	/// <remarks>
	/// </remarks>
	sealed class XSecRoadStakeoutMeasureForm : StakeoutMeasureForm
	{
		/// <summary>
		/// Hides the base field with the derived data type, so PageForm can be reached.
		/// </summary>
		new XSecRoadStakeoutData m_StakeoutData;
		/// <summary>
		/// Set only by the public constructor; the OK handler dereferences it.
		/// </summary>
		XSecRoadData m_Data = null;

		private System.ComponentModel.IContainer components;

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private XSecRoadStakeoutMeasureForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">[in]データクラス</param>
		public XSecRoadStakeoutMeasureForm( XSecRoadStakeoutData data, XSecRoadData dataXSec )
			: base( data )
		{
			InitializeComponent();
			m_StakeoutData = data;
			m_Data = dataXSec;
			IsButtonTypeOnlyRecord = true;
		}
		#endregion

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecRoadStakeoutMeasureForm));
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
            // XSecRoadStakeoutMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Name = "XSecRoadStakeoutMeasureForm";
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		#region イベント

		/// <summary>
		/// OKボタンクリック時
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">イベント引数パラメータ</param>
		private void form_ButtonOK_Click( object sender, EventArgs e )
		{
			Event_ButtonOK_Click( sender, e );
		}

		/// <summary>
		/// OKボタンクリック時
		/// </summary>
		/// <param name="sender">イベントを発した object。</param>
		/// <param name="e">イベント データを格納した EventArgs。</param>
		private void Event_ButtonOK_Click( object sender, EventArgs e )
		{
			try
			{
				//---  観測値取得
				Coordinate targetCoord = Station.GetTargetCoordinate( TSRawData );
				// A fresh local result is filled by Calc on each click, independent of any measure
				// form.
				FromXSectionResult calcResult = default( FromXSectionResult );
				XSecRoadCalc.Calc( targetCoord, m_Data.RoadPosition.CenterCoord, m_Data.RoadPosition.TangentLineAngle, ref calcResult );
				int coordID = 0;
				// Record first, because the log call needs the coordID it returns.
				XSecRoadMeasureForm.RecordXSection( m_Data, calcResult, Station, TSRawData, PointName, ref coordID );

				// Shares the static cumulative-distance backup with the measure form, so the
				// XSection log is written only when the distance changes.
				XSecRoadMeasureForm.RecordXSectionLog( m_Data, coordID );

				MesBoxTimerForm.ShowRecordedMessage();
				// Returns to the page manager stored in the stakeout data after the recorded
				// message.
				MoveToThePage( m_StakeoutData.PageForm );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// 座標名取得
		/// </summary>
		private string PointName
		{
			get
			{
				// The measuring parameters are read again on every access to PointName.
				XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
				prm.Read();

				string name = XSecBaseMeasureForm.GetDefaultPointName( "0", prm.AddString );
				// The default name is incremented at least once, and further while it collides.
				name = IncrementPointName( name );
				return name;
			}
		}

		/// <summary>
		/// 重複しないよう1つ名前をインクリメントして返す
		/// </summary>
		/// <param name="inputName">インクリメント直前の座標名</param>
		/// <returns>インクリメント後の座標名</returns>
		private string IncrementPointName( string inputName )
		{
			string pointName = PointNameUtility.IncrementPointName( inputName );
			// The list size limits the number of checks, so the loop ends even when every
			// candidate matches.
			int count = ListDBCoordinate.Count;
			for( int i = 0 ; i < count ; i++ )
			{
				// Names match only by exact string equality with a coordinate's PointName.
				if( null == ListDBCoordinate.Find( delegate( DbCoordinate cp )
				{
					return cp.PointCtrl.PointName == pointName;
				} ) )
				{
					break;
				}
				pointName = PointNameUtility.IncrementPointName( pointName );
			}
			return pointName;
		}

		/// <summary>
		/// 使用されている座標リスト
		/// </summary>
		private List<DbCoordinate> ListDBCoordinate
		{
			get
			{
				return m_Data.DataCenter.CoordinateControlList.ListXSecRoad;
			}
		}
		#endregion
	}

	/// <summary>
	/// [計測-杭打ち-横断中心線杭打ち] 横断中心線杭打ち 計測 郡フォーム データクラス
	/// </summary>
	class XSecRoadStakeoutData : BaseStakeoutData
	{
		/// <summary>
		///  TBC画面ページマネージャ
		/// </summary>
		public BaseFormPageManage PageForm { set; get; }
	}
}
