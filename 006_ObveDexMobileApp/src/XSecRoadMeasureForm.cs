/*
 * Shows live cross-section values while a total station measures, and records each shot as a
 * cross-section point. Each received or completed measurement runs CalcMain. CalcMain turns the
 * raw reading into a target coordinate and measures it against the road position in XSecRoadData.
 * When the shot has a height, it also works out a height difference from a design height found
 * around the cumulative distance. Recording stores the point in the group for the current
 * cumulative distance, calls the base store, writes log records and raises AddRecorded. The
 * stakeout form also calls RecordXSection and RecordXSectionLog, and they share one static record
 * of the last logged cumulative distance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	///  [計測-計測] 横断測量 計測 郡フォーム
	/// </summary>
	/// <remarks>
	/// </remarks>
	sealed class XSecRoadMeasureForm : XSecBaseMeasureForm
	{
		XSecRoadData m_Data;
		/// <summary>
		/// Raised at the end of OnAddToDBNewCoordData; the sender is the new coordinate ID as a
		/// boxed int, not this form.
		/// </summary>
		private System.EventHandler AddRecordedEvent;
		/// <summary>
		/// Holds the last result of CalcMain; OnAddToDBNewCoordData records from this value rather
		/// than calculating again.
		/// </summary>
		private FromXSectionResult m_CalcResult;

		#region 構築関係

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( this.components != null ) )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecRoadMeasureForm));
            this.panel_Back.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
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
            // XSecRoadMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "surv_xsecroad_msr";
            this.Name = "XSecRoadMeasureForm";
            this.MeasureDataRecv += new ObveDex.Mobile.UIParts.BaseMeasureForm.MeasureDataRecvHandler(this.form_MeasureDataRecv);
            this.MeasureCompleted += new ObveDex.Mobile.UIParts.BaseMeasureForm.MeasureCompletedHandler(this.form_MeasureCompleted);
            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		public event EventHandler AddRecorded
		{
			add { AddRecordedEvent += value; }
			remove { AddRecordedEvent -= value; }
		}

		#endregion

		#endregion

		#region コンストラクタ

		/// <summary>
		/// Time of the last reading that had a height; DateTime.MinValue means no recent reading.
		/// </summary>
		private DateTime m_TimeBuff = DateTime.MinValue;

		/// <summary>
		///  コンストラクタ
		/// </summary>
		public XSecRoadMeasureForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">[in]データクラス</param>
		public XSecRoadMeasureForm( XSecRoadData data )
			: base(data.XSecBaseMsrData)
		{
			// The base constructor reads data.XSecBaseMsrData before this body runs, so data must
			// not be null.
			InitializeComponent();
			m_Data = data;

			AddUserPage();
		}

		/// <summary>
		/// ユーザー計測タブページ追加
		/// </summary>
		private void AddUserPage()
		{
			// Builds a user page whose first three columns show horizontal offsets and whose
			// fourth is left blank.
			MeasureDataTool tm = new MeasureDataTool();
			tm.SetDefaultTitleString();
			tm.ListTitleF1[ 0 ] = Resources.Title_XSecDiff;
			tm.ListTitleF1[ 1 ] = Resources.Title_XSecCLOffset;
			tm.ListTitleF1[ 2 ] = Resources.Title_XSecDiffElev;
			tm.ListTitleF1[ 3 ] = String.Empty;

			tm.ListTitleF2[ 0 ] = MeasureDataTool.Title.None;
			tm.ListTitleF2[ 1 ] = MeasureDataTool.Title.None;
			tm.ListTitleF2[ 2 ] = MeasureDataTool.Title.None;
			tm.ListTitleF2[ 3 ] = MeasureDataTool.Title.None;

			tm.ListViewType[ 0 ] = MeasureDataTool.MeasureViewType.OffsetH;
			tm.ListViewType[ 1 ] = MeasureDataTool.MeasureViewType.OffsetH;
			tm.ListViewType[ 2 ] = MeasureDataTool.MeasureViewType.OffsetH;
			tm.ListViewType[ 3 ] = MeasureDataTool.MeasureViewType.None;

			tm.MeasurePageIndex = MeasureDataTool.MeasurePageIndexType.User2;

			ListData.Add( tm );
			// The page is tagged User2 and also made the current page, so it shows first.
			MeasurePageIndex = MeasureDataTool.MeasurePageIndexType.User2;
		}

		#endregion

		/// <summary>
		/// 使用されている座標リスト
		/// </summary>
		override protected List<DbCoordinate> ListDBCoordinate
		{
			get
			{
				// The same list is used by the stakeout form when it checks for duplicate point
				// names.
				return m_Data.DataCenter.CoordinateControlList.ListXSecRoad;
			}
		}

		#region イベント

		/// <summary>
		/// 計測データ受信時
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">イベント引数パラメータ</param>
		private void form_MeasureDataRecv( object sender, MeasureEventArgs e )
		{
			Event_MeasureDataRecv( sender, e );
		}

		/// <summary>
		/// 計測完了
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数パラメータ</param>
		/// <returns>true : ページを終了する, false : ページを終了しない</returns>
		private bool form_MeasureCompleted( object sender, MeasureEventArgs e )
		{
			return Event_MeasureCompleted( sender, e );
		}

		/// <summary>
		/// 計測データ受信時
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">イベント引数パラメータ</param>
		private void Event_MeasureDataRecv( object sender, MeasureEventArgs e )
		{
			try
			{
				// Exceptions are shown to the user rather than thrown, so a bad reading does not
				// break the measurement event chain.
				CalcMain();
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// 計算メイン
		/// </summary>
		private void CalcMain()
		{
			// With no slope distance the three fields are cleared and m_CalcResult keeps its
			// previous value.
			if( TSRawData.SlopeDistance == Distance.DataEmpty )
			{
				ListData[ 0 ].ListMsrF1Data[ 0 ] = String.Empty; 
				ListData[ 0 ].ListMsrF1Data[ 1 ] = String.Empty; 
				ListData[ 0 ].ListMsrF1Data[ 2 ] = String.Empty; 
				return;
			}

			Coordinate targetCoord = Station.GetTargetCoordinate( TSRawData );

			// Calc fills m_CalcResult by ref from the target, the centre coordinate and the
			// tangent angle.
			XSecRoadCalc.Calc( targetCoord, m_Data.RoadPosition.CenterCoord, m_Data.RoadPosition.TangentLineAngle, ref m_CalcResult );
			ListData[ 0 ].ListMsrF1Data[ 0 ] = AppResources.ToString( m_CalcResult.FromXSection );
			ListData[ 0 ].ListMsrF1Data[ 1 ] = AppResources.ToString( m_CalcResult.FromCenterLine );

			// Without a height, field 2 keeps its old text and the timer is not renewed. Inside
			// the block, cumDist is the road cumulative distance plus the offset from the
			// cross-section, but only if the previous height reading came within 3 seconds. For
			// example, 100.0 plus 2.5 gives 102.5; otherwise cumDist is DataEmpty.
			if( targetCoord.Z != Distance.DataEmpty )
			{
				//--- CLLengthy
				Distance cumDist = CompareWithin( 3.0, ref m_TimeBuff ) ? m_Data.RoadPosition.CumulativeDist + m_CalcResult.FromXSection : Distance.DataEmpty;
				Distance cumBP, cumEP; cumBP = cumEP = Distance.DataEmpty;
				// With DataEmpty or no GM match, both bounds stay DataEmpty and are passed on that
				// way.
				SetCumulative( cumDist, m_Data.DataCenter.CoordinateControlList.ListGM, ref cumBP, ref cumEP );
				Distance userH; userH = Distance.DataEmpty;
				// The returned difference is shown; the design height written to userH is not used
				// here.
				Distance diffY = XSecRoadCalc.CalcFormUserHeight( m_Data.DataCenter, m_CalcResult.ReflectPoint, cumBP, cumEP, m_CalcResult.FromCenterLine, ref userH );
				ListData[ 0 ].ListMsrF1Data[ 2 ] = AppResources.ToString( diffY );
				// Renewed after every reading with a height, so a steady stream of shots keeps
				// CompareWithin true.
				m_TimeBuff = DateTime.Now;
			}
		}

		/// <summary>
		///  時間インターバル判定
		/// </summary>
		/// <param name="interval">時間インターバル</param>
		/// <param name="timeBuff">使用値退避用</param>
		/// <returns>true:有効、false:無効</returns>
		private static bool CompareWithin( double interval, ref DateTime timeBuff )
		{
			// The first reading, or the first one after a reset, never counts as within the
			// interval.
			if( timeBuff == DateTime.MinValue )
			{
				return false;
			}

			DateTime now = DateTime.Now;
			double sec = ( now - timeBuff ).TotalSeconds;
			// With interval 3, a gap of 2.4 s gives true and a gap of exactly 3.0 s still gives
			// true. A gap of 3.5 s clears timeBuff and gives false.
			if( interval < sec )
			{
				timeBuff = DateTime.MinValue;
				return false;
			}
			return true;
		}

		/// <summary>
		///  指定累加距離からGM挿入位置の累加距離を設定
		/// </summary>
		/// <param name="dist">指定累加距離</param>
		/// <param name="gmElementList">GMエレメントレコードリスト</param>
		/// <param name="cumulativeBP">GM挿入位置の累加距離(初期値：DataEmpty)</param>
		/// <param name="cumulativeEP">GM挿入位置の累加距離(初期値：DataEmpty)</param>
		/// <returns>true:正常、false:エラー</returns>
		private static bool SetCumulative( Distance dist, List<DbGmElement> gmElementList, ref Distance cumulativeBP, ref Distance cumulativeEP )
		{
			// Both outputs are reset first, so every return path leaves them defined.
			cumulativeBP = cumulativeEP = Distance.DataEmpty;
			// A null list returns false; a DataEmpty distance returns true without any bounds.
			if( gmElementList != null )
			{
				// 指定累加距離がDataEmptyの場合は該当位置なし
				if( dist == Distance.DataEmpty )
				{
					return true;
				}

				// 指定累加距離がGMエレメントレコードの累加距離内となるか
				for( int i = 0 ; i < gmElementList.Count ; i++ )
				{
					DbGmElement e = gmElementList[ i ];
					// Finds the first element at or beyond dist and takes its neighbours as
					// bounds. For example, with 0, 50, 100, 150 and dist 70, the match is 100, so
					// BP=50 and EP=150. A match at the first or last index has no neighbour on one
					// side, so the loop moves on to later elements.
					if( e != null && dist <= e.CumulativeDist )
					{
						int bp = i - 1;
						int ep = i + 1;
						if( 0 <= bp && 0 <= ep && ep < gmElementList.Count )
						{
							cumulativeBP = gmElementList[ bp ].CumulativeDist;
							cumulativeEP = gmElementList[ ep ].CumulativeDist;
							// 指定累加距離がGMエレメントレコードの累加距離内で最初になるまでのみ
							break;
						}
					}
				}
				// 指定累加距離がGMエレメントレコードの累加距離内
				return true;
			}
			// 指定累加距離が存在しないのでこの処理は行わない
			return false;
		}

		/// <summary>
		/// 計測完了
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数パラメータ</param>
		/// <returns>true : ページを終了する, false : ページを終了しない</returns>
		private bool Event_MeasureCompleted( object sender, MeasureEventArgs e )
		{
			try
			{
				CalcMain();
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
			// Always false, so the page stays open after each completed measurement.
			return false; 
		}

		/// <summary>
		/// データセンターへの座標データ追加
		/// </summary>
		override protected void OnAddToDBNewCoordData()
		{
			try
			{
				int coordID = 0;
				// Uses m_CalcResult from the latest CalcMain. The point is recorded before the
				// base store, and the log needs the coordID that this call sets.
				RecordXSection( m_Data, m_CalcResult, Station, TSRawData, ComboBox_Name.Text, ref coordID );

				base.OnAddToDBNewCoordData();

				RecordXSectionLog( m_Data, coordID );
				// Handlers receive the new ID as sender and must unbox it.
				if( AddRecordedEvent != null ) AddRecordedEvent( coordID, EventArgs.Empty );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// 同累加距離に属するXSecレコードを探す
		/// </summary>
		/// <param name="dc">データセンター</param>
		/// <param name="cumulativeDist">累加距離</param>
		/// <param name="name">設計横断名</param>
		/// <returns>成功：XSecレコード、失敗：null</returns>
		private static XRadialMeasurePnts FindXRadialMeasurePnts( DataCenter dc, Distance cumulativeDist, string name )
		{
			// Reuses the group at the same cumulative distance. A new group, named with name, is
			// created and stored only when none exists, so name is ignored for an existing group.
			XRadialMeasurePnts v = FindXRadialMeasurePnts( dc, cumulativeDist );
			if( v == null )
			{
				v = new XRadialMeasurePnts();
				v.CumulativeDist = cumulativeDist;
				v.Name = name;
				XRadialMeasureControl.AddToDBXRadialMeasurePnts( dc, v );
			}
			return v;
		}

		/// <summary>
		/// 同累加距離に属するXSecレコードを探す
		/// </summary>
		/// <param name="cumulativeDist">累加距離</param>
		/// <returns>成功：XSecレコード、失敗：null</returns>
		internal static XRadialMeasurePnts FindXRadialMeasurePnts( DataCenter dc, Distance cumulativeDist )
		{
			List<XRadialMeasurePnts> list = XRadialMeasureControl.GetXRadialMeasurePntsListFromDB( dc );
			if( list != null )
			{
				foreach( XRadialMeasurePnts i in list )
				{
					// A zero difference from RoundCalc.Subtract counts as the same distance, and
					// the first such group is returned.
					if( RoundCalc.Subtract( i.CumulativeDist, cumulativeDist ) == 0 )
					{
						return i;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 同一名に属する座標レコードを探す
		/// </summary>
		/// <param name="dc">データセンター</param>
		/// <param name="coordID">座標ID</param>
		/// <returns>成功：座標レコード、失敗：null</returns>
		private static SurveyCoordinate FindSurveyCoordinate( DataCenter dc, int coordID )
		{
			// A coordID of 0 means nothing was recorded, so null is returned.
			if( dc != null && coordID != 0 )
			{ 
				DbCoordinate v = dc.CoordinateControlList.ListXSecRoad.Find( 
					delegate( DbCoordinate i )
					{
						return i.CoordID == coordID;
					} );
				if( v != null )
				{
					return CoordinateControl.ConvertToSurveyCoordinate( v );
				}
			}
			return null;
		}

		/// <summary>
		/// Static, so it is shared by every instance of this form and by the stakeout form; it is
		/// DataEmpty until the first log is written.
		/// </summary>
		private static Distance m_CumulativeDistBackup = Distance.DataEmpty;

		/// <summary>
		/// 累加距離ログ出力判定
		/// </summary>
		/// <param name="roadPosition">道路位置情報</param>
		/// <param name="cumulativeDistBackup">記録ありの累加距離</param>
		/// <returns>true:出力、false:未出力</returns>
		private static bool IsWriteCumulativeDistLog( RoadPositionInfo roadPosition, ref Distance cumulativeDistBackup )
		{
			if( roadPosition != null )
			{
				// For example, cumulative distances 100.0, 100.0 and 120.0 log, skip, then log
				// again.
				if( cumulativeDistBackup == Distance.DataEmpty ) 
				{
					cumulativeDistBackup = roadPosition.CumulativeDist;
					return true;
				}
				else if( RoundCalc.Compare( roadPosition.CumulativeDist, cumulativeDistBackup ) != 0 )
				{
					cumulativeDistBackup = roadPosition.CumulativeDist;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///  XSecログ出力
		/// </summary>
		/// <param name="dc">データセンター</param>
		/// <param name="centerName">中心線線形名</param>
		/// <param name="roadPosition">道路位置情報</param>
		/// <returns>true:出力成功、false:出力失敗</returns>
		private static bool LogWriteXSection( DataCenter dc, string centerName, RoadPositionInfo roadPosition )
		{
			if( dc != null && dc.LogWriter != null && dc.CurrentStation != null && roadPosition != null )
			{
				// Each record is bracketed by LogStart and LogEnd under its tag.
				LogRecord logRec = new LogRecord( dc.LogWriter, dc.CurrentStation );

				logRec.LogStart( TagNo.MsrXSection );
				logRec.LogOutValue( AtrNo.CumulativeDist, roadPosition.CumulativeDist );
				logRec.LogOutValue<string>( AtrNo.CenterName, centerName );
				logRec.LogOutCoord( centerName, roadPosition.CenterCoord );
				logRec.LogEnd();

				return true;
			}
			return false;
		}

		/// <summary>
		///  SurveyCoordinateログ出力
		/// </summary>
		/// <param name="dc">データセンター</param>
		/// <param name="coord">座標情報</param>
		/// <returns>true:出力成功、false:出力失敗</returns>
		private static bool LogWriteSurveyCoordinate( DataCenter dc, SurveyCoordinate coord )
		{
			if( dc != null && dc.LogWriter != null && dc.CurrentStation != null && coord != null )
			{
				LogRecord logRec = new LogRecord( dc.LogWriter, dc.CurrentStation );
				logRec.LogStart( TagNo.MsrCoord );
				logRec.LogOutCoord( coord.PointName, coord.Coordinate );
				logRec.LogEnd();
				return true;
			}
			return false;
		}
		#endregion

		#region public static
		internal static void RecordXSection( XSecRoadData data, FromXSectionResult calcResult, Station station, TSRawData tsRawData, string pointName, ref int coordID )
		{
			// The target is computed again from the station and raw data instead of being taken
			// from the caller.
			Coordinate targetCoord = station.GetTargetCoordinate( tsRawData );

			// Points are grouped by the road's current cumulative distance.
			XRadialMeasurePnts xRadiaPnts = FindXRadialMeasurePnts( data.DataCenter, data.RoadPosition.CumulativeDist, data.CenterName );
			XRadialMeasurePnt xRadiaPnt = new XRadialMeasurePnt();
			xRadiaPnt.CLLength = ( double )calcResult.FromCenterLine;
			xRadiaPnt.Height = ( double )targetCoord.Z;
			xRadiaPnt.XRadialMeasurePntsID = xRadiaPnts.XRadialMeasurePntsID;

			SurveyCoordinate spointData = new SurveyCoordinate( targetCoord );

			spointData.PointName = pointName;

			// This call stores the point with its coordinate; coordID is read from spointData
			// afterwards.
			XRadialMeasureControl.AddToDBXRadialMeasurePnt( data.DataCenter, data.DataCenter.CurrentStation, xRadiaPnt, spointData, tsRawData );

			coordID = spointData.CoordID;

			// Links the new cross-section point to its coordinate ID in the list form's map.
			data.XSecRoadListForm.AddMap( xRadiaPnt, spointData.CoordID );
		}

		internal static bool RecordXSectionLog( XSecRoadData data, int coordID )
		{
			// Passes the shared static backup, so both forms skip repeated XSection logs.
			return RecordXSectionLog( data, coordID, ref m_CumulativeDistBackup );
		}

		private static bool RecordXSectionLog( XSecRoadData data, int coordID, ref Distance cumulativeDistBackup )
		{
			// Nothing is logged, and false is returned, unless the data, data center, XSection and
			// road position are all present.
			if( data != null && data.DataCenter != null && data.XSection != null && data.RoadPosition != null )
			{
				if( IsWriteCumulativeDistLog( data.RoadPosition, ref cumulativeDistBackup ) )
				{
					LogWriteXSection( data.DataCenter, data.XSection.Name, data.RoadPosition );
				}

				// If the ID is not in ListXSecRoad, a null is passed and no coordinate log is
				// written, yet the method still returns true.
				SurveyCoordinate spointData = FindSurveyCoordinate( data.DataCenter, coordID );
				LogWriteSurveyCoordinate( data.DataCenter, spointData );

				return true;
			}
			return false;
		}
		#endregion
	}
}
