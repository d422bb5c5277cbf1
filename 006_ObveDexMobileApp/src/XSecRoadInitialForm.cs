/*
 * Lets the user name the centre stake of a road cross-section and work out where it lies, then
 * moves on to the results page or a measuring page. The name can be typed into the combo box,
 * picked from a list or map through CoordSelectModule, or derived from a total-station
 * measurement. Everything is computed into the shared XSecRoadData, which the results, measure and
 * span pages get as the same object. On OK the name is checked, turned into a road position and
 * cross-section, the 2D station setup is checked, and only then is the name saved to the combo box
 * history. Child pages are created on first use, added with Add and shown with MoveToThePage.
 */
using System;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 横断路線中心杭測設開始選択画面クラスです。
	/// </summary>
	internal sealed class XSecRoadInitialForm : UIParts.BaseFormNextPrevPicture
	{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label_XSection;
		/// <summary>
		/// Coordinate picked from the list or map, or taken from the last measurement; the
		/// selection handler replaces the object and the measure callback overwrites its
		/// Coordinate.
		/// </summary>
		private SurveyCoordinate m_CoordCenter = new SurveyCoordinate();

    private UIParts.BaseButton button_Map;
    private UIParts.BaseButton button_List;
    private UIParts.ComboBoxString comboBox_Center;
    /// <summary>
    /// Working data for the whole cross-section flow; the centre name, road position and
    /// cross-section computed here are read by the child pages that share it.
    /// </summary>
    private XSecRoadData m_Data;
    /// <summary>
    /// Handles list and map picking for the centre point; its OK event is wired up in
    /// InitializeSelectCoord.
    /// </summary>
    private CoordSelectModule m_CoordSelect;
    /// <summary>
    /// Created on the first successful OK and reused afterwards, so Add runs once for it.
    /// </summary>
    private XSecRoadResultsForm m_ResultsForm;
    private XSecRoadPointMeasureForm m_MeasureForm;


		#region メソッド(全般)

    private XSecRoadInitialForm()
    {
      InitializeComponent();
    }

    public XSecRoadInitialForm(XSecRoadData data)
    {
      InitializeComponent();

      m_Data = data;

      // Must run after m_Data is assigned, because the selector is built from m_Data.DataCenter.
      InitializeSelectCoord();
      SetIconButton();
    }

    private void InitializeSelectCoord()
    {
      // Binds the selector to the combo box so a picked point can be shown there.
      m_CoordSelect = new CoordSelectModule(m_Data.DataCenter);

      m_CoordSelect.ButtonOKClick += new EventHandler(selectCoord_ButtonOK_Click);

      m_CoordSelect.ComboBox = this.comboBox_Center;
    }

    private void SetIconButton()
    {
      button_List.Icon = AppResources.LoadIcon(IconType.NODELIST);
      button_Map.Icon = AppResources.LoadIcon(IconType.NODEMAP);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecRoadInitialForm));
      this.button_List = new UIParts.BaseButton();
      this.button_Map = new UIParts.BaseButton();
      this.comboBox_Center = new UIParts.ComboBoxString(this.components);
      this.label_XSection = new System.Windows.Forms.Label();
      this.panel_Top.SuspendLayout();
      this.panel_Bottom.SuspendLayout();
      this.panel_Button.SuspendLayout();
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
      this.button_Second.Click += new System.EventHandler(this.button_Measure_Click);
      // 
      // button_Third
      // 
      resources.ApplyResources(this.button_Third, "button_Third");
      this.button_Third.Click += new System.EventHandler(this.button_Span_Click);
      // 
      // button_Fourth
      // 
      resources.ApplyResources(this.button_Fourth, "button_Fourth");
      this.button_Fourth.Click += new System.EventHandler(this.button_StationSetup_Click);
      // 
      // panel_Top
      // 
      this.panel_Top.Controls.Add(this.button_Map);
      this.panel_Top.Controls.Add(this.button_List);
      this.panel_Top.Controls.Add(this.comboBox_Center);
      this.panel_Top.Controls.Add(this.label_XSection);
      // 
      // button_List
      // 
      this.button_List.ButtonType = UIParts.ButtonType.Normal;
      this.button_List.Icon_Disable = null;
      this.button_List.ImagePosition = UIParts.ImagePosition.Left;
      resources.ApplyResources(this.button_List, "button_List");
      this.button_List.Name = "button_List";
      this.button_List.Click += new System.EventHandler(this.button_List_Click);
      // 
      // button_Map
      // 
      this.button_Map.ButtonType = UIParts.ButtonType.Normal;
      this.button_Map.Icon_Disable = null;
      this.button_Map.ImagePosition = UIParts.ImagePosition.Left;
      resources.ApplyResources(this.button_Map, "button_Map");
      this.button_Map.Name = "button_Map";
      this.button_Map.Click += new System.EventHandler(this.button_Map_Click);
      // 
      // comboBox_Center
      // 
      this.comboBox_Center.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.comboBox_Center.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.comboBox_Center.JobDepend = true;
      resources.ApplyResources(this.comboBox_Center, "comboBox_Center");
      this.comboBox_Center.Name = "comboBox_Center";
      this.comboBox_Center.Null = true;
      this.comboBox_Center.TwoByte = UIParts.StringType.Enable;
      this.comboBox_Center.Type = UIParts.ComboBoxStringType.PointName;
      this.comboBox_Center.UseSIP_NTKeyPad = true;
      this.comboBox_Center.GotFocus += new System.EventHandler(this.comboBoxCenter_GotFocus);
      // 
      // label_XSection
      // 
      resources.ApplyResources(this.label_XSection, "label_XSection");
      this.label_XSection.Name = "label_XSection";
      // 
      // XSecRoadInitialForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ButtonCancelType = UIParts.ButtonCancelType.Back;
      this.ButtonOKType = UIParts.ButtonOKType.Next;
      resources.ApplyResources(this, "$this");
      this.HelpContents = "surv_xsecroad_init";
      this.MenuItemEndVisible = true;
      this.Name = "XSecRoadInitialForm";
      this.ButtonCancelClick += new System.EventHandler(this.form_buttonCancel_Click);
      this.ButtonOKClick += new System.EventHandler(this.form_buttonOK_Click);
      this.panel_Top.ResumeLayout(false);
      this.panel_Bottom.ResumeLayout(false);
      this.panel_Button.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion


    #region イベント
    /// <summary>
    /// Runs the checks in order and stops at the first failure, each failing step having shown its
    /// own message; the page only changes when the name is non-empty, a road position and as-built
    /// position were found, and the station setup passes.
    /// </summary>
    private void Event_ButtonOK_Click(object sender, EventArgs e)
    {
			try
			{
				//データの整合性をチェック
				if(!CheckNumber())	return;

				//指定点座標算出
				if(!CalcCenterCoordFromName())	return;

				if(!m_Data.StationSetup.CheckStationSetup(Dimention.DIMENSION_2))	return;

        // The name is pushed to the input history only after every check passes, so failed names
        // are not kept.
        comboBox_Center.WriteStack_AsString();
        comboBox_Center.SelectFirstStackItem();

        MoveToThe_ResultPage();
			}
			catch(Exception ex)
			{
				UIParts.ExceptionMessage.Show(ex);
			}
    }

    private void form_buttonOK_Click(object sender, System.EventArgs e)
    {
      Event_ButtonOK_Click(sender, e);
    }

    private void Event_ButtonCancel_Click(object sender, EventArgs e)
    {
      try
      {
        // Cancel passes false to CloseAll, while the End menu passes true after confirmation.
        CloseAll(false);
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void form_buttonCancel_Click(object sender, System.EventArgs e)
    {
      Event_ButtonCancel_Click(sender, e);
    }
    /// <summary>
    /// 機械点設定ボタンが押されたとき
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Event_ButtonStationSetup_Click(object sender, EventArgs e)
    {
			try
			{
				m_Data.StationSetup.StationSetupModule();
		  }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void button_StationSetup_Click(object sender, EventArgs e)
    {
      Event_ButtonStationSetup_Click(sender, e);
    }
    private void Event_ButtonSpan_Click(object sender, EventArgs e)
    {
      try
      {
        // Opens the span dialog on the shared data; the using block disposes it once the modal
        // dialog returns.
        using (CalcAsBuildPageManage calcAsBuildPageManage = new CalcAsBuildPageManage(this.m_Data))
        {
          calcAsBuildPageManage.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void button_Span_Click(object sender, System.EventArgs e)
    {
      Event_ButtonSpan_Click(sender, e);
    }

    private void Event_ButtonMeasure_Click(object sender, EventArgs e)
    {
      try
      {
        // Measuring needs a valid 2D station setup; if the check fails the page stays where it is.
        if (m_Data.StationSetup.CheckStationSetup(Dimention.DIMENSION_2))
        {
          MoveToThe_MeasurePage();
        }
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void button_Measure_Click(object sender, System.EventArgs e)
    {
      Event_ButtonMeasure_Click(sender, e);
    }

    private void MoveToThe_MeasurePage()
    {
      try
      {
        // The measure page is built once, so its OK handler is subscribed only once however often
        // the user returns.
        if (m_MeasureForm == null)
        {
          m_MeasureForm = new XSecRoadPointMeasureForm(m_Data);
          m_MeasureForm.ButtonOK_Click +=
              new EventHandler(xSecRoadPointMeasureForm_ButtonOK_Click);

          Add(m_MeasureForm);
        }

        MoveToThePage(m_MeasureForm);
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void xSecRoadPointMeasureForm_ButtonOK_Click(object sender, EventArgs e)
    {
      try
      {
        XSecRoadPointMeasureForm form = (XSecRoadPointMeasureForm)sender;

        // Turns the raw total-station reading into a target coordinate from the current station.
        m_CoordCenter.Coordinate =
            m_Data.DataCenter.CurrentStation.GetTargetCoordinate(form.TSRawData);

        //中心杭位置情報算出
        if (!CalcAsBuilt(m_CoordCenter.Coordinate, true))
        {
          // With mode true, CalcAsBuilt has already cleared the combo box when no position was
          // found.
          UIParts.MesBox.Show(Properties.Resources.WarningCannotCalcXSection, System.Windows.Forms.MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void Event_ButtonList_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Clears any point-type filter before opening the list, and the same is done for the map.
        m_CoordSelect.SearchPointType = CoordSelectModule.Type.NONE;
        m_CoordSelect.SelectListCoord(this, m_CoordCenter);
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void button_List_Click(object sender, EventArgs e)
    {
      Event_ButtonList_Click(sender, e);
    }

    private void Event_ButtonMap_Click(object sender, EventArgs e)
    {
      try
      {
        m_CoordSelect.SearchPointType = CoordSelectModule.Type.NONE;
        m_CoordSelect.SelectMapCoord(this, m_CoordCenter);
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void button_Map_Click(object sender, EventArgs e)
    {
      Event_ButtonMap_Click(sender, e);
    }

    private void selectCoord_ButtonOK_Click(object sender, EventArgs e)
    {
      try
      {
        // Replaces the held coordinate with the selector's result and shows its name through
        // AddPlus; GetCenterName later removes one trailing '+' if present.
        m_CoordCenter = m_CoordSelect.SurveyCoordinate;
        comboBox_Center.Text = AppResources.AddPlus(m_CoordCenter.PointName);
        comboBox_Center.Focus();
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void Event_ComboBoxCenter_GotFocus(object sender, EventArgs e)
    {
      try
      {
        // Puts the caret after the text with nothing selected, so typing adds to the name instead
        // of replacing it.
        comboBox_Center.SelectionLength = 0;
        comboBox_Center.SelectionStart = comboBox_Center.Text.Length;
      }
      catch (Exception ex)
      {
        UIParts.ExceptionMessage.Show(ex);
      }
    }

    private void comboBoxCenter_GotFocus(object sender, EventArgs e)
    {
      Event_ComboBoxCenter_GotFocus(sender, e);
    }
		#endregion

		
    #region コントロールメソッド
    protected override void OnPageLoad()
    {
			try
			{
				// The base page load runs first, then the last used name is restored from the
				// input history.
				base.OnPageLoad();

				//入力値読込
				comboBox_Center.ReadStack("SurveyXSecRoad\\XSection", string.Empty);

        pictureBox_Mes.Image = AppResources.LoadBitMap(BitMapType.XB_INITIAL);				//ビットマップ添付
        textBox_Mes.Text = Properties.Resources.Help_RoadInitial;		//ヘルプ添付
			}
			catch(Exception ex)
			{
				UIParts.ExceptionMessage.Show(ex);
			}
    }
    #endregion

		#region コントロールメソッド(終了)
    protected override void OnMenuItemEndClick(object sender, EventArgs e)
    {
			try
			{
				// The whole module is closed only when the user confirms ending it.
				if(XSecCoordTool.AskEndModule())	CloseAll(true);
			}
			catch(Exception ex)
			{
				UIParts.ExceptionMessage.Show(ex);
			}
    }
		#endregion


		#region メソッド(CoordCalc)

    private bool CheckNumber()
    {
			//データなし
			if(this.comboBox_Center.Text.Length == 0)
			{
        UIParts.MesBox.Show(Properties.Resources.WarningNoNumber, System.Windows.Forms.MessageBoxIcon.Warning);
				this.comboBox_Center.Focus();

				return false;
			}

			return true;
    }

    //プラスを除いた測点名を作成
    private string GetCenterName()
    {
      string centerName = this.comboBox_Center.Text;

      // For "No.5+" the index is 4 and the '+' is removed, giving "No.5"; for empty text the index
      // is -1 and the name stays empty.
      int index = centerName.Length - 1;
      if (0 <= index && index < centerName.Length && centerName[index] == '+')
      {
        centerName = centerName.Remove(index, 1);
      }

      return centerName;
    }

    private bool CalcCenterCoordFromName()
    {
      string centerName = GetCenterName();

			//座標算出
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		
			//杭算出
			if(!CalcCenterCoordFromName(centerName))
			{
				// The cursor is reset before the warning so the message box is not shown with the
				// wait cursor.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				UIParts.MesBox.Show(Properties.Resources.WarningNoCalc, System.Windows.Forms.MessageBoxIcon.Warning);
				this.comboBox_Center.Focus();

				return false;
			}

      //入力名を更新
      this.comboBox_Center.Text = centerName;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			return true;
    }


    /// <summary>
    /// 中心点情報を設定する
    /// </summary>
    private bool CalcCenterCoordFromName(string centerName)
    {
			//各初期化
      m_Data.RoadPosition = null;
      // Road position and cross-section are cleared first, so a failed calculation leaves no stale
      // result from an earlier name.
      m_Data.XSection = new XSection();

      m_Data.CenterName = centerName;

			//杭算出(但し、計画工程断面の場合は存在しない)
			RoadPosition centerRoad = null;
			// Looks up the centre stake by name among plan stakes; on failure it returns false
			// with no further message from this method.
			if(!ListMapSelectRoadForm.CalcRoadPosition(m_Data.DataCenter, 
																								 ListMapSelectRoadForm.TypeSelect.PLAN, 
																								 centerName, 
                                                 Properties.Resources.WarningNoCalc,
																								 ref centerRoad))
			{
				return false;
			}
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			//位置なし
			if(centerRoad == null)	return false;

			//水平勾配リスト(縦断ありの場合のみ)	
			System.Collections.Generic.List<DbPVIPnt> pviPntList = null;
			// Vertical intersection points are passed only when a vertical alignment exists,
			// otherwise null; the coordinate below is computed at zero offset, that is on the
			// centre line at the stake's cumulative distance.
			if(m_Data.DataCenter.Vertical.VerticalID != 0)
			{
				pviPntList = m_Data.DataCenter.PVIPntList;
			}

			//座標算出
			m_Data.RoadPosition = RoadCalculator.CalcCoordinate(centerRoad.CumulativeDist, (Distance)0.0,
																													m_Data.DataCenter.CoordinateControlList.ListEM, 
																													m_Data.DataCenter.CoordinateControlList.ListGM, 
																													pviPntList, 
																													m_Data.DataCenter.AlignmentValid,
																													false);

			//位置あり
			if((m_Data.RoadPosition != null) && (CalcAsBuilt(m_Data.RoadPosition.CenterCoord, false)))
			{
				//横断測量座標の作成
				XSectionControlEx.CalcXSection(m_Data.DataCenter, 
																			 centerRoad.CumulativeDist,
																			 m_Data.XSection, 
																			 m_Data.DataCenter.XSectType);

        // Reached only when a centre coordinate exists and it lies on an as-built position; the
        // cross-section is then filled into m_Data.XSection.
        return true;
			}

			//位置なし
			return false;
    }


    /// <summary>
    /// 実績杭算出
    /// </summary>
    /// <param name="coord">測点座標値</param>
    /// <param name="mode"></param>
    private bool CalcAsBuilt(Coordinate coord, bool mode)
    {
			//基準点杭情報算出
			RoadPosition pos = RoadCalc.CalcAsBuilt(m_Data.DataCenter, 
																							coord, 
																							m_Data.CumulativeBP, 
																							m_Data.CumulativeEP, 
																							false);

			//位置があるの場合
			if(pos != null)
			{
        //従属(全杭)
        if (mode)
        {
          // With mode true the combo box is overwritten with the name of the position found; with
          // mode false, as in the name-based calculation, it is left alone.
          comboBox_Center.Text = pos.Name;
        }
        return true;
			}
			//位置がないの場合
			else
			{
				//従属(全杭)
				if (mode)
				{
					// A measurement with no position clears the name, so a stale name is not kept
					// for OK.
					this.comboBox_Center.Text = string.Empty;
				}

				return false;
			}
    }
		#endregion


    #region ページ遷移
    private void MoveToThe_ResultPage()
    {
      // The results page is created and added once, then reused on later visits.
      if (m_ResultsForm == null)
      {
        m_ResultsForm = new XSecRoadResultsForm(m_Data);
        Add(m_ResultsForm);
      }

      // Set on every visit, not only on creation, so each new result is first shown at full
      // extent.
      m_ResultsForm.ZoomExtent = true;

      MoveToThePage(m_ResultsForm);
    }
    #endregion
  }
}
