using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
    partial class PoleForm
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ComboBoxDistance comboBox_Height;
        private ComboBoxDistance comboBox_Width;
        private System.Windows.Forms.Label label_Height;
        private System.Windows.Forms.Label label_Width;
        private BaseListView listView;
        private CadControl cadControl;
        private CadButtonControl cadButtonControl;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            // components
            this.components = new System.ComponentModel.Container();

            // listView
            this.listView = new BaseListView(this.components);

            this.label_Width = new System.Windows.Forms.Label();
            this.label_Height = new System.Windows.Forms.Label();

            // comboBox_Width
            this.comboBox_Width = new ComboBoxDistance(this.components);

            // comboBox_Height
            this.comboBox_Height = new ComboBoxDistance(this.components);

            // cadControl,cadButtonControl
            this.cadControl = new CadControl();
            this.cadButtonControl = new CadButtonControl();


            // panel_Top, panel_Bottom, panel_Button
            // panel_Top
            this.panel_Top.SuspendLayout();

            // panel_Bottom
            this.panel_Bottom.SuspendLayout();

            // panel_Button
            this.panel_Button.SuspendLayout();

            // PoleForm
            this.SuspendLayout();


            // panel_Button

            // button_First
            this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, FontStyle.Bold);
            this.button_First.Text = Properties.Resources.View_Button_OK;
            this.button_First.Visible = true;
            this.button_First.Click += new EventHandler(button_Ent_Click);

            // button_Second
            this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, FontStyle.Bold);
            this.button_Second.Text = Properties.Resources.View_Button_Edit;
            this.button_Second.Visible = true;
            this.button_Second.Click += new EventHandler(button_Edit_Click);

            // button_Third
            this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, FontStyle.Bold);
            this.button_Third.Text = Properties.Resources.View_Button_Del;
            this.button_Third.Visible = true;
            this.button_Third.Click += new EventHandler(button_Delete_Click);

            // button_Fourth
            this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, FontStyle.Bold);

            // panel_Top
            this.panel_Top.Controls.Add(this.comboBox_Height);
            this.panel_Top.Controls.Add(this.comboBox_Width);
            this.panel_Top.Controls.Add(this.label_Height);
            this.panel_Top.Controls.Add(this.label_Width);
            this.panel_Top.Controls.Add(this.listView);

            this.panel_Top.Size = new System.Drawing.Size(240, 114);

            // panel_Bottom
            this.panel_Bottom.Controls.Add(this.cadButtonControl);
            this.panel_Bottom.Controls.Add(this.cadControl);

            this.panel_Bottom.Location = new System.Drawing.Point(0, 114);

            this.panel_Bottom.Size = new Size(240, 100);

            // listView
            this.listView.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.listView.Location = new System.Drawing.Point(0, 25);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(240, 89);
            this.listView.TabIndex = 0;
            this.listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);

            // label_Width
            this.label_Width.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label_Width.Location = new System.Drawing.Point(0, 2);
            this.label_Width.Name = "label_Width";
            this.label_Width.Size = new System.Drawing.Size(40, 20);
            this.label_Width.Text = "幅:";
            this.label_Width.TextAlign = System.Drawing.ContentAlignment.TopRight;

            // label_Height
            this.label_Height.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label_Height.Location = new System.Drawing.Point(120, 2);
            this.label_Height.Name = "label_Height";
            this.label_Height.Size = new System.Drawing.Size(40, 20);
            this.label_Height.Text = "高さ:";
            this.label_Height.TextAlign = System.Drawing.ContentAlignment.TopRight;

            // comboBox_Width
            this.comboBox_Width.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBox_Width.DropDownStyleEx = ComboBoxStyle.DropDown;
            this.comboBox_Width.Location = new System.Drawing.Point(40, 0);
            this.comboBox_Width.Name = "comboBox1";
            this.comboBox_Width.Null = true;
            this.comboBox_Width.Size = new System.Drawing.Size(80, 24);
            this.comboBox_Width.TabIndex = 4;
            this.comboBox_Width.Type = ComboBoxDistanceType.Plane;

            // comboBox_Height
            this.comboBox_Height.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBox_Height.DropDownStyleEx = ComboBoxStyle.DropDown;
            this.comboBox_Height.Location = new System.Drawing.Point(160, 0);
            this.comboBox_Height.Name = "comboBox1";
            this.comboBox_Height.Null = true;
            this.comboBox_Height.Size = new System.Drawing.Size(80, 24);
            this.comboBox_Height.TabIndex = 5;
            this.comboBox_Height.Type = ComboBoxDistanceType.Plane;

            // cadControl

            this.cadControl.BorderStyle = BorderStyle.Fixed3D;
            this.cadControl.Location = new System.Drawing.Point(0, 0);
            this.cadControl.Name = "cadControl1";
            this.cadControl.OperationMode = CadControl.OpeMode.Map;
            this.cadControl.Size = new System.Drawing.Size(209, 100);
            this.cadControl.SelectEntity += new CadControl.SelectEntityHandler(cadControl_SelectEntity);

            // cadButtonControl
            this.cadButtonControl.ButtonType = CadButtonControl.CadButtonType.All;
            this.cadButtonControl.CadControl = this.cadControl;
            this.cadButtonControl.Location = new System.Drawing.Point(208, 0);
            this.cadButtonControl.Name = "cadButtonControl1";
            this.cadButtonControl.OperationMode = CadControl.OpeMode.Map;
            this.cadButtonControl.Size = new System.Drawing.Size(32, 100);

            // PoleForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            this.ClientSize = new System.Drawing.Size(318, 215);
            this.HelpContents = Properties.Resources.Help_XSec_Pole;

            this.Location = new System.Drawing.Point(0, 0);
            this.MapTsIcon = MapTsType.A;
            this.Name = "PoleForm";
            this.Text = Properties.Resources.View_Title_PoleInput;

            this.ButtonCancelClick += new EventHandler(form_ButtonCancel_Click);
            this.ButtonOKClick += new EventHandler(form_ButtonOK_Click);

            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region フィールド

        private XSecData m_Data;

        private PoleMapData.EditMode m_EditMode;

        private CadDraw m_CadDraw;

        private int m_PrevPointID;

        private List<PoleMapData> m_ListPoleMapData = new List<PoleMapData>();

        private SurveyCoordinate m_CoordPrevPoint = new SurveyCoordinate();

        private Distance m_OffsetH = 0;
        private Distance m_OffsetL = 0;

        private int m_SelectedItem;

        #endregion

        public PoleForm(XSecData data)
        {
            try
            {
                InitializeComponent();

                m_Data = data;

                SetButtonInstance();

                this.m_CadDraw = new CadDraw(this.cadControl);

                this.InitListView();

                this.SetViewData();
                this.SetComboBoxItems();

                this.DrawXSection();

                this.CheckPrevData();
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        /// <summary>
        /// リストを初期化します。
        /// </summary>
        private void InitListView()
        {            
            this.listView.AddColumns(string.Empty, 0);
            this.listView.AddColumns(Properties.Resources.ListView_Pole_Width, 100, HorizontalAlignment.Right);
            this.listView.AddColumns(Properties.Resources.ListView_Pole_Height, 100, HorizontalAlignment.Right);
        }

        /// <summary>
        /// comboBoxにStackの値をセット
        /// </summary>
        private void SetComboBoxItems()
        {
            comboBox_Height.ReadStack(SurveyXSection.StackPoleHeight, (Distance)0);
            comboBox_Width.ReadStack(SurveyXSection.StackPoleWidth, (Distance)0);
        }

        /// <summary>
        /// 横断図を描きます。
        /// </summary>
        private void DrawXSection()
        {
            XSectionCadDraw xsectionCadDraw = new XSectionCadDraw(this.m_Data.DataCenter, this.m_Data.XMeasurePnts);
            xsectionCadDraw.DrawXSection(this.cadControl);

            this.m_PrevPointID = xsectionCadDraw.PrevPointID;
            this.m_CoordPrevPoint = xsectionCadDraw.CoordPrevPoint;

            this.m_ListPoleMapData.Clear();
        }

        /// <summary>
        /// 前に入力した幅、高さを画面に表示する。
        /// </summary>
        private void CheckPrevData()
        {
            m_OffsetH = m_OffsetL = 0;

            List<XMeasureTapeOffset> list = this.m_Data.XMeasureControl.GetXMeasureTapeOffsetListFromDB(this.m_PrevPointID);

            if (list.Count != 0)
            {
                foreach (XMeasureTapeOffset xmea in list)
                {
                    m_OffsetH += xmea.OffsetH;
                    m_OffsetL += xmea.OffsetW;
                }
            }
        }

        #region ボタンイベント

        private void Event_ButtonEdit_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_EditMode = PoleMapData.EditMode.Edit;

                this.SetViewData();

                //List上の座標をコンボボックスに代入する。
                PoleMapData pdata = this.m_ListPoleMapData[m_SelectedItem];
                comboBox_Height.Data = (Distance)pdata.XMeasureTapeOffset.OffsetH;
                comboBox_Width.Data = (Distance)pdata.XMeasureTapeOffset.OffsetW;

                this.listView.ScrollToSelectedItems(m_SelectedItem);
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        private void Event_ButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (DialogResult.Yes == MesBox.Show(Properties.Resources.QueMes_DeletePoleData, MessageBoxIcon.Question))
                {
                    int deleteno = this.m_SelectedItem;

                    if (0 <= deleteno && deleteno < this.listView.Items.Count)
                    {
                        this.listView.Items.RemoveAt(deleteno);
                        this.m_ListPoleMapData.RemoveAt(deleteno);

                        this.m_EditMode = PoleMapData.EditMode.New;
                        this.SetViewData();

                        this.DrawData();
                    }
                }
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        private void Event_ButtonEnt_Click(object sender, EventArgs e)
        {
            try
            {
                switch (this.m_EditMode)
                {
                    case PoleMapData.EditMode.New:
                        if (!CheckInputData())
                        { //エラーあり
                            return;
                        }
                        NewPoleData();
                        break;

                    case PoleMapData.EditMode.Edit:
                        if (!CheckInputData())
                        { //エラーあり
                            return;
                        }
                        EditPoleData();
                        break;
                    default:
                        break;
                }

                AddList();
                this.m_EditMode = PoleMapData.EditMode.New;
                this.SetViewData();
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        /// <summary>
        /// コンボボックスの入力が正しいか調べます。
        /// </summary>
        /// <returns>true:OK,false:NG</returns>
        private bool CheckInputData()
        {
            if (comboBox_Width.Data == Distance.DataEmpty)
            {
                MesBox.Show(Properties.Resources.WarMes_InputData, MessageBoxIcon.Warning);
                comboBox_Width.Focus();
                return false;
            }

            if (comboBox_Height.Data == Distance.DataEmpty)
            {
                MesBox.Show(Properties.Resources.WarMes_InputData, MessageBoxIcon.Warning);
                comboBox_Height.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// ポールのデータをセットする【新規】
        /// </summary>
        private void NewPoleData()
        {
            PoleMapData pole = new PoleMapData();

            pole.XMeasureTapeOffset.OffsetH = (double)comboBox_Height.Data;
            pole.XMeasureTapeOffset.OffsetW = (double)comboBox_Width.Data;                

            pole.XMeasureTapeOffset.XMeasurePntID = this.m_PrevPointID;

            this.m_ListPoleMapData.Add(pole);   

            this.InitComboMap();
        }

        /// <summary>
        /// ポールのデータをセットする【編集】
        /// </summary>
        private void EditPoleData()
        {
            int editno = this.m_SelectedItem;

            this.m_ListPoleMapData[editno].XMeasureTapeOffset.OffsetH = (double)comboBox_Height.Data;
            this.m_ListPoleMapData[editno].XMeasureTapeOffset.OffsetW = (double)comboBox_Width.Data;                                   

            InitComboMap();
        }

        private void InitComboMap()
        {
            comboBox_Width.WriteStack();
            comboBox_Height.WriteStack();
            comboBox_Width.Data = Distance.DataEmpty;
            comboBox_Height.Data = Distance.DataEmpty;
            comboBox_Width.Focus();

            this.DrawData();

            if (this.m_ListPoleMapData.Count >= 2)
            {
                CadDrawFindArea findArea = new CadDrawFindArea();
                findArea.AddList(this.m_CoordPrevPoint);

                foreach (PoleMapData maps in this.m_ListPoleMapData)
                {
                    findArea.AddList(maps.Coord);
                }

                findArea.FindDrawArea();
                cadControl.ZoomWindow(findArea.CoordStart, findArea.CoordEnd);
            }
        }

        private void AddList()
        {
            object[] items = new object[3];
            this.listView.Items.Clear();

            foreach (PoleMapData maps in this.m_ListPoleMapData)
            {
                Distance width = (Distance)maps.XMeasureTapeOffset.OffsetW;
                Distance height = (Distance)maps.XMeasureTapeOffset.OffsetH;

                items[0] = string.Empty;
                items[1] = width;
                items[2] = height;

                this.listView.AddList(items);
            }
        }

        /// <summary>
        /// [キャンセル]ボタンが押された時
        /// </summary>
        private void Event_ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                #region 入力中にキャンセルした場合の警告ウィンドウ
                if (this.m_ListPoleMapData.Count >= 1)
                {
                    if (DialogResult.Yes != MesBox.Show(Properties.Resources.QueMes_EndPole, MessageBoxIcon.Question))
                    {
                        return;
                    }
                }

                if (comboBox_Width.Data != Distance.DataEmpty)
                {
                    if (DialogResult.Yes != MesBox.Show(Properties.Resources.QueMes_EndPole, MessageBoxIcon.Question))
                    {
                        return;
                    }
                }

                if (comboBox_Height.Data != Distance.DataEmpty)
                {
                    if (DialogResult.Yes != MesBox.Show(Properties.Resources.QueMes_EndPole, MessageBoxIcon.Question))
                    {
                        return;
                    }
                }
                #endregion

                this.m_ListPoleMapData.Clear();

                this.Close();
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        /// <summary>
        /// [OK]ボタンが押された時
        /// </summary>
        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                #region エラー処理

                if (this.m_EditMode == PoleMapData.EditMode.Edit)
                {
                    MesBox.Show(Properties.Resources.WarMes_EntPoleData, MessageBoxIcon.Warning);
                    return;
                }

                if (!CheckInputData_OnOK())
                { //エラーあり
                    return;
                }

                if (this.m_ListPoleMapData.Count == 0)
                {
                    MesBox.Show(Properties.Resources.WarMes_InputData, MessageBoxIcon.Warning);
                    return;
                }

                #endregion                

                List<XMeasureTapeOffset> dataCollection = new List<XMeasureTapeOffset>();

                foreach (PoleMapData mapData in this.m_ListPoleMapData)
                {
                    dataCollection.Add(mapData.XMeasureTapeOffset);
                }
                                           
                this.m_Data.XMeasureControl.AddToDB(dataCollection);                


                MesBoxTimerForm.ShowRecordedMessage();

                dataCollection.Clear();
                this.m_ListPoleMapData.Clear();

                this.CloseOK();

            }

            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

       

        /// <summary>
        /// コンボボックス幅・高さに値が未入力の場合は警告メッセージを表示する。
        /// 未入力状態でOKを押された場合に、入力漏れがないか調べるのに使用する。
        /// </summary>
        /// <returns></returns>
        private bool CheckInputData_OnOK()
        {
            Distance width = comboBox_Width.Data;
            Distance height = comboBox_Height.Data;

            if (width == Distance.DataEmpty && height == Distance.DataEmpty)
            {
                return true;
            }
            else if (width != Distance.DataEmpty && height != Distance.DataEmpty)
            {
                MesBox.Show(Properties.Resources.WarMes_EntPoleData, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                return CheckInputData();
            }
        }

        /// <summary>
        /// ポール座標をログに出力する。
        /// </summary>
        /// <param name="input"></param>
        private void XSecPolLog(List<PoleMapData> input)
        {
            LogRecord log = new LogRecord(m_Data.DataCenter.LogWriter, m_Data.DataCenter.CurrentStation);

            foreach (PoleMapData map in input)
            {
                log.LogOutXMeasurePole(map.XMeasureTapeOffset.OffsetW, map.XMeasureTapeOffset.OffsetH);
            }
        }

        /// <summary>
        /// 地図で図形が選択された時、呼び出される処理
        /// </summary>
        private void Event_CadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
        {
            try
            {
                foreach (CadEntity obj in e.EntityList)
                {
                    if (null != obj && obj.Type == CadEntity.EntityType.Line)
                    {
                        CadLineEntity line = (CadLineEntity)obj;
                        this.SelectEntity_Line(line);
                        break;
                    }
                }
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        /// <summary>
        /// ListView変更イベント
        /// </summary>
        private void Event_ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                switch (this.m_EditMode)
                {
                    case PoleMapData.EditMode.New:
                    case PoleMapData.EditMode.Selected:

                        PoleMapData data = null;
                        int index = this.listView.GetSelectedIndex();
                        if (index < 0)
                        {
                            break;
                        }
                        data = this.m_ListPoleMapData[index];

                        this.SelectLine(data);
                        this.UnSelectLine(index);
                        this.ToSelectMode_List(index);
                        break;
                    case PoleMapData.EditMode.Edit:
                        this.listView.SelectedClear();
                        //ここでスクロールする                        
                        this.listView.ScrollToSelectedItems(m_SelectedItem);
                        break;
                }
            }
            catch (Exception error)
            {
                ExceptionMessage.Show(error);
            }
        }

        /// <summary>
        /// 地図上で線がクリックされた時
        /// </summary>
        /// <param name="lt"></param>
        private void SelectEntity_Line(CadLineEntity lt)
        {
            if (this.m_EditMode == PoleMapData.EditMode.New
                || this.m_EditMode == PoleMapData.EditMode.Selected)
            {
                bool flg = false;

                PoleMapData data = null;
                for (int i = 0; i < this.m_ListPoleMapData.Count; i++)
                {
                    data = this.m_ListPoleMapData[i];

                    if (data.CadLineEntity == lt)
                    {
                        this.Sound_Pic();
                        this.SelectLine(data);
                        this.UnSelectLine(i);
                        flg = true;

                        this.ToSelectMode_Map(i);

                        break;
                    }
                }

                if (!flg)
                {
                    this.Sound_Fail();
                    return;
                }
            }
            else
            {
                this.Sound_Fail();

                return;
            }
        }

        private void UnSelectLine(int index)
        {
            PoleMapData data = null;

            for (int i = 0; i < this.m_ListPoleMapData.Count; i++)
            {
                if (i != index)
                {
                    data = this.m_ListPoleMapData[i];
                    if (data.SelectFlag)
                    {
                        this.UnSelectLine(data);
                    }
                }
            }
        }

        /// <summary>
        /// 選択された要素を赤にする。
        /// </summary>
        /// <param name="data"></param>
        private void SelectLine(PoleMapData data)
        {
            data.SelectFlag = true;
            data.CadLineEntity.ColorNumber = 1;
            this.m_CadDraw.EditEntity(data.CadLineEntity);
        }

        /// <summary>
        /// 選択された要素を黄にする。
        /// </summary>
        /// <param name="data"></param>
        private void UnSelectLine(PoleMapData data)
        {
            data.SelectFlag = false;
            data.CadLineEntity.ColorNumber = 5;
            this.m_CadDraw.EditEntity(data.CadLineEntity);
        }

        /// <summary>
        /// 地図上で線がクリックされた時、選択モードになる。
        /// </summary>
        private void ToSelectMode_Map(int index)
        {
            // * EditModeの更新
            this.m_EditMode = PoleMapData.EditMode.Selected;
            this.SetViewData();

            // * ListViewの項目を選択 [IndexChangeのイベントは実行されない]
            this.listView.ScrollToSelectedItems(index);

            this.m_SelectedItem = index;
        }

        /// <summary>
        /// ListViewをクリックした時、選択モードになる
        /// </summary>
        /// <param name="index"></param>
        private void ToSelectMode_List(int index)
        {
            // * EditModeの更新
            this.m_EditMode = PoleMapData.EditMode.Selected;
            this.SetViewData();

            this.m_SelectedItem = index;
        }

        /// <summary>
        /// 画像データ選択の音
        /// </summary>
        private void Sound_Pic()
        {
            Sound sound = new Sound(Sound.CommonSound.Pic);
            sound.Play();
        }

        /// <summary>
        /// 選択失敗時の音
        /// </summary>
        private void Sound_Fail()
        {
            Sound sound = new Sound(Sound.CommonSound.Error);
            sound.Play();
        }

        /// <summary>
        /// ボタンの表示状態とラベルを切り替える。
        /// </summary>
        private void SetViewData()
        {
            switch (this.m_EditMode)
            {
                case PoleMapData.EditMode.New:
                    button_Edit.Enabled = false;
                    button_Delete.Enabled = false;
                    this.button_Ent.Text = Properties.Resources.View_Button_OK;
                    
                    comboBox_Height.Enabled = true;
                    comboBox_Width.Enabled = true;

                    this.Text = Properties.Resources.View_Title_PoleInput;
                    break;

                case PoleMapData.EditMode.Selected:
                    button_Edit.Enabled = true;
                    button_Delete.Enabled = true;
                    this.button_Ent.Text = Properties.Resources.View_Button_Init;
                    
                    comboBox_Height.Enabled = false;
                    comboBox_Width.Enabled = false;

                    this.Text = Properties.Resources.View_Title_PoleSelected;
                    break;

                case PoleMapData.EditMode.Edit:
                    button_Edit.Enabled = false;
                    button_Delete.Enabled = false;
                    this.button_Ent.Text = Properties.Resources.View_Button_OK;
                    
                    comboBox_Height.Enabled = true;
                    comboBox_Width.Enabled = true;

                    this.Text = Properties.Resources.View_Title_PoleEdit;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 地図にポールを描く。
        /// </summary>
        private void DrawData()
        {            
            this.m_CadDraw.DeleteLayer("PoleTemp");
            this.m_CadDraw.CreateLayer("PoleTemp", true);

            Distance n = 0;
            Distance e = 0;           

            n = m_CoordPrevPoint.Coordinate.N + m_OffsetH;
            e = m_CoordPrevPoint.Coordinate.E + m_OffsetL;

            foreach (PoleMapData maps in this.m_ListPoleMapData)
            {
                SurveyCoordinate coord1 = new SurveyCoordinate(n, e, 0);

                n += maps.XMeasureTapeOffset.OffsetH;
                e += maps.XMeasureTapeOffset.OffsetW;

                SurveyCoordinate coord2 = new SurveyCoordinate(n, e, 0);
                maps.Coord = coord2;                
                
                this.m_CadDraw.DrawPoint(coord2);            
                maps.CadLineEntity = this.m_CadDraw.DrawLine(coord1, coord2);
            }
        }

        #endregion
    }
}
