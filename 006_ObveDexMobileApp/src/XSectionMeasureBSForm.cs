/*
 * Runs a measurement screen in a cross-section survey that records one total-station shot into a
 * shared XSecData object. The constructor sets up its own Station from the data center's current
 * station and shows an angle view with the OK button disabled. Base-form button events reach the
 * Event_ handlers through small form_ wrappers wired in InitializeComponent. On OK the shot
 * replaces m_Data.TSRawDataBS. When m_Data.Continue is set, the target height is also computed and
 * written to the database in a way that depends on the cross-section start point.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Config;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.ManagedTDS;
using ObveDex.Mobile.App;
using m_Res = ObveDex.Mobile.App.Properties.Resources;

namespace ObveDex.Mobile.App
{
	sealed class XSectionMeasureBSForm : BaseMeasureForm
	{
        /// <summary>
        /// Shared with the caller: OK writes the shot, stake height and computed point heights back
        /// into it.
        /// </summary>
        XSecData						m_Data;											// 横断データ

		IContainer components = null;

        // *******************************************
        // コンストラクタ
        // *******************************************
		public XSectionMeasureBSForm(XSecData data,string point)
		{
			// Runs before the setup below, so the ViewControl and message changes are applied to
			// controls the base form has already built.
			InitializeComponent();

            m_Data = data;
            // Works on a separate Station object filled by Copy from DataCenter.CurrentStation,
            // not on the data center's instance.
            InitalStationSetup();

			//ビューコントロールの設定
			Message						= BaseMeasure.MeasureMessage	(point);
			FaceDirection				= FaceDirectionType.Normal;

			ViewControl.ControlOK.Enabled		= false;
			ViewControl.ControlAngle.Visible	= true;
			ViewControl.ControlPointName.Visible=false;
			ViewControl.ControlPointNameLabel.Visible=false;
		}

        // *******************************************
        // 関数：観測場の初期設定
        // 説　明：
        // *******************************************
        void InitalStationSetup()
        {
            Station = new Station();
            Station.Copy(m_Data.DataCenter.CurrentStation);

            // With no completed setup the station still gets a defined frame: instrument at (0, 0,
            // 0) with zero height.
            if (!Station.SetupDone)
            {
                Station.SetInstrumentCoordinate ( new Coordinate(0, 0, 0) );
                Station.SetInstrumentHeight ( (Distance)0 );
            }
        }

        // *******************************************
        // イベント：「閉じる」ボタンクリック
        // 説　明：
        // ・計測を閉じる
        // *******************************************
        void Event_ButtonCancel_Click(object sender, EventArgs e)
        {
            try		{

                // While a measurement is running the click is ignored and the form stays open.
                if (!IsMeasuring())
                    Close();

            }
            catch (Exception ex)		{ ExceptionMessage.Show(ex); }
        }

        // *******************************************
        // イベント：「OK」ボタンクリック
        // 説　明：
        // ・計測値を保存
        // *******************************************
        void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Saved first because Copy may overwrite CoordID, then restored so the stored shot
                // keeps its coordinate link.
                int	CoordID					= m_Data.TSRawDataBS.CoordID;						// 座標ID

                m_Data.TSRawDataBS.Copy(TSRawData);												// 観測データ(差替)
                m_Data.TSRawDataBS.CoordID		= CoordID;
                m_Data.HeightStakeBS			= m_Data.HeightStake;

                //----　継続計測する場合のみＤＢ更新
                if (m_Data.Continue)
                {
                    // Uses m_Data.Station, not the form's Station, with its Z replaced by
                    // HeightInstrumentZ.
                    Distance	Z	= GetTargetCoordinate ( TSRawData , m_Data.Station , m_Data.HeightInstrumentZ );

                    // An empty result skips the database update, but the form still closes with
                    // OK.
                    if ( Z != Distance.DataEmpty )
                        UpdateToDB_Pnts (Z);
                }

                CloseOK();

            }
            catch (Exception ex)		{ ExceptionMessage.Show(ex); }
        }

        // *******************************************
        // 関数：目標座標取得
        // 説　明：
        // ・入力した観測データ、観測場情報から目標の座標を計算
        // *******************************************
        static Distance GetTargetCoordinate( TSRawData tsRawData , Station station , Distance instrumentZ )
        {
            // A shot without slope distance, a null shot or a null station gives DataEmpty instead
            // of a height.
            if( tsRawData != null && tsRawData.SlopeDistance != Distance.DataEmpty && station != null)
            {
                // Only this new Station gets the changed instrument coordinate; the station
                // argument is not changed here.
                Station	newStation	= new Station(station);

                newStation.SetInstrumentCoordinate ( new Coordinate ( station.InstrumentCoordinate.N , station.InstrumentCoordinate.E , instrumentZ) );
                Coordinate TEMP = newStation.GetTargetCoordinate ( tsRawData );
                return TEMP.Z;
            }

            return Distance.DataEmpty;
        }

        // *******************************************
        // 関数：DB更新
        // 説　明：中心点か右端点の区別を行う
        // *******************************************
        void UpdateToDB_Pnts( Distance height )
        {
            // Width stores the raw height with type WidthWidth and clears the center height.
            // Center and any other value store height minus stake height, e.g. 12.5 - 1.5 = 11.0,
            // or 12.5 when the stake height is empty and counts as 0; this branch leaves
            // HeightType as it was.
            switch ( m_Data.XSectionStartPoint )
            {
                case XSectionStartPoint.Width:

                    m_Data.XMeasurePnts.HeightCenter    = Distance.DataEmpty;
                    m_Data.XMeasurePnts.HeightType      = XMeasureCalc.WidthWidth;
                    m_Data.XMeasurePnts.HeightInput     = height;
                    m_Data.UpdateToDB_Pnts();

                    break ;

                case XSectionStartPoint.Center:
                default:

                    Distance	heightStake	= (m_Data.HeightStake != Distance.DataEmpty ) ? m_Data.HeightStake : (Distance)0;

                    m_Data.XMeasurePnts.HeightCenter    = (height-heightStake);
                    m_Data.XMeasurePnts.HeightInput     = height;
                    m_Data.UpdateToDB_Pnts();

                    break ;

            }
       }

        // *******************************************
        // イベント：設定リセットクリック
        // 説　明：
        // ・観測場情報をリセット
        // *******************************************
        bool Event_ButtonHAReset_Click(object sender, EventArgs e)
        {
            try		{

                // Checks the data center's station, not the local copy: confirmation is asked only
                // when that setup is complete. Returns true when cleared and false when the user
                // declines or an exception is shown.
                if (m_Data.DataCenter.CurrentStation.SetupDone)
                {
                    if (MesBox.Show(m_Res.QueMes_ClearStationSetup,MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Station.ClearSetup();
                        return true;
                    }
                    else return false;

                }
                
                Station.ClearSetup();
                return true;
            }
            catch (Exception ex)		{ ExceptionMessage.Show(ex); }

            return false;
        }

        // *******************************************
        // 関数：画面表示
        // 説　明：
        // *******************************************
        protected override void OnPageLoad()
        {
            try		{

                // The exception is shown to the user instead of escaping the page-load override.
                base.OnPageLoad();

            }
            catch (Exception ex)		{ ExceptionMessage.Show(ex); }
        }

        // *******************************************
        // 関数：Dispose
        // 説　明：
        // *******************************************
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

		#region Windows フォームで生成されたコード 

        // *******************************************
        // コンポーネント初期化
        // *******************************************
		private void InitializeComponent()
		{
            this.panel_Back.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Button.SuspendLayout();
			this.SuspendLayout();
            // 
            // label_Info4
            // 
            this.label_Info4.BackColor = System.Drawing.Color.White;
            this.label_Info4.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Info3
            // 
            this.label_Info3.BackColor = System.Drawing.Color.White;
            this.label_Info3.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Info2
            // 
            this.label_Info2.BackColor = System.Drawing.Color.White;
            this.label_Info2.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Info1
            // 
            this.label_Info1.BackColor = System.Drawing.Color.White;
            this.label_Info1.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Data4
            // 
            this.label_Data4.BackColor = System.Drawing.Color.White;
            this.label_Data4.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Data3
            // 
            this.label_Data3.BackColor = System.Drawing.Color.White;
            this.label_Data3.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Data2
            // 
            this.label_Data2.BackColor = System.Drawing.Color.White;
            this.label_Data2.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Data1
            // 
            this.label_Data1.BackColor = System.Drawing.Color.White;
            this.label_Data1.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            // 
            // label_Title4
            // 
            this.label_Title4.BackColor = System.Drawing.Color.White;
            this.label_Title4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            // 
            // label_Title3
            // 
            this.label_Title3.BackColor = System.Drawing.Color.White;
            this.label_Title3.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            // 
            // label_Title2
            // 
            this.label_Title2.BackColor = System.Drawing.Color.White;
            this.label_Title2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            // 
            // label_Title1
            // 
            this.label_Title1.BackColor = System.Drawing.Color.White;
            this.label_Title1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            // 
            // button_View
            // 
            this.button_View.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // pictureBox_Title4
            // 
            this.pictureBox_Title4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // pictureBox_Title3
            // 
            this.pictureBox_Title3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // pictureBox_Title2
            // 
            this.pictureBox_Title2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // pictureBox_Title1
            // 
            this.pictureBox_Title1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // label_Message
            // 
            this.label_Message.BackColor = System.Drawing.Color.White;
            this.label_Message.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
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
            // XSectionMeasureBSForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Face2Draw = false;
            this.HelpContents = "surv_xsect_backmsr";
            this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Normal;
            this.Name = "XSectionMeasureBSForm";
            this.TargetSetRecordWayVisible = false;
            this.Text = "横断観測";
            this.ViewMsrType = ViewMsrControl.ViewType.Angle;

            this.ButtonHAResetClick += new MeasureButtonAngleEventHandler(this.form_ButtonHAReset_Click);
            this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);

            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
		}
        #endregion

        /// <summary>
        /// Forwards the base form's cancel event to the handler that checks IsMeasuring.
        /// </summary>
        void form_ButtonCancel_Click(object sender, EventArgs e)
        {
            Event_ButtonCancel_Click(sender,e);
        }

        void form_ButtonOK_Click(object sender, EventArgs e)
        {
            Event_ButtonOK_Click(sender,e);
        }

        /// <summary>
        /// Passes the handler's result back to the base form's reset event, true only when the
        /// station setup was cleared.
        /// </summary>
        bool form_ButtonHAReset_Click(object sender, EventArgs e)
        {
            return Event_ButtonHAReset_Click(sender,e);
        }

    }
}
