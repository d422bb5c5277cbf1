/*
 * Drives the first step of a cross-section observation, where the user picks the point type, the
 * side to measure first, the target height and the stake length, and these go into the shared
 * XSecData. Next stores the heights and opens the first measurement dialog modally. Only if that
 * dialog returns OK does it move on to the settings page, which is created once and reused.
 * OnActivated rebuilds the combo boxes each time the form comes back to the front, except while
 * the flag set around the dialog is raised. Event handlers catch exceptions and show them through
 * ExceptionMessage.
 */
using System;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.SharedData;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// 横断観測　最初のポイントの杭心の設定を行う
    /// </summary>
    internal sealed class XSectionFirstPrmForm : BaseFormNextPrevPicture
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label_Type;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_StakeH;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_HT;
        private ObveDex.Mobile.UIParts.ComboBoxString comboBox_Direction;
        private ObveDex.Mobile.UIParts.ComboBoxString comboBox_Type;
        private System.Windows.Forms.Label label_StakeH;
        private System.Windows.Forms.Label label_HT;
        private System.Windows.Forms.Label label_Direction;

        /// <summary>
        /// Observation data shared with the measurement dialog and the settings page; the combo
        /// handlers write into it as soon as a selection changes.
        /// </summary>
        private XSecData m_Data;                        // データクラス
        /// <summary>
        /// Raised while the measurement dialog is open, so OnActivated does not reload the combo
        /// boxes and overwrite the user's choices when focus returns.
        /// </summary>
        private bool m_OnActivatedBlock = false;        // 画面遷移作業... OnActivated用
        /// <summary>
        /// Settings page built on the first successful Next and kept, so later passes move to the
        /// same instance instead of adding another page.
        /// </summary>
        private XSectionPrmForm m_XSectionPrm = null;

        /// <summary>
        /// 戻るボタン
        /// </summary>
        /// <returns>なし</returns>
        void button_Prev_Click(object sender, System.EventArgs e)
        {
            Event_ButtonPrev_Click(sender, e);
        }
        /// <summary>
        /// 次へボタン
        /// </summary>
        /// <returns>なし</returns>
        void button_Next_Click(object sender, System.EventArgs e)
        {
            Event_ButtonNext_Click(sender, e);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// デザイナ サポートに必要なメソッドです。　
        /// このメソッドの内容をコード エディタで変更しないでください。　　　　　　
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_Type = new System.Windows.Forms.Label();
            this.label_Direction = new System.Windows.Forms.Label();
            this.label_HT = new System.Windows.Forms.Label();
            this.label_StakeH = new System.Windows.Forms.Label();
            this.comboBox_Type = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
            this.comboBox_Direction = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
            this.comboBox_HT = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.comboBox_StakeH = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.panel_Button.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Mes
            // 
            this.pictureBox_Mes.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            // 
            // textBox_Mes
            // 
            this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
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
            this.panel_Top.Controls.Add(this.comboBox_StakeH);
            this.panel_Top.Controls.Add(this.comboBox_HT);
            this.panel_Top.Controls.Add(this.comboBox_Direction);
            this.panel_Top.Controls.Add(this.comboBox_Type);
            this.panel_Top.Controls.Add(this.label_StakeH);
            this.panel_Top.Controls.Add(this.label_HT);
            this.panel_Top.Controls.Add(this.label_Direction);
            this.panel_Top.Controls.Add(this.label_Type);
            // 
            // label_Type
            // 
            this.label_Type.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_Type.Location = new System.Drawing.Point(0, 2);
            this.label_Type.Name = "label_Type";
            this.label_Type.Size = new System.Drawing.Size(100, 20);
            this.label_Type.Text = "種別:";
            // 
            // label_Direction
            // 
            this.label_Direction.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_Direction.Location = new System.Drawing.Point(0, 27);
            this.label_Direction.Name = "label_Direction";
            this.label_Direction.Size = new System.Drawing.Size(100, 20);
            this.label_Direction.Text = "方向:";
            // 
            // label_HT
            // 
            this.label_HT.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_HT.Location = new System.Drawing.Point(0, 52);
            this.label_HT.Name = "label_HT";
            this.label_HT.Size = new System.Drawing.Size(100, 20);
            this.label_HT.Text = "測標高:";
            // 
            // label_StakeH
            // 
            this.label_StakeH.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_StakeH.Location = new System.Drawing.Point(3, 77);
            this.label_StakeH.Name = "label_StakeH";
            this.label_StakeH.Size = new System.Drawing.Size(100, 20);
            this.label_StakeH.Text = "杭長:";
            // 
            // comboBox_Type
            // 
            this.comboBox_Type.CoordID = 0;
            this.comboBox_Type.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // comboBox_Type.Items
            // 
            this.comboBox_Type.Items.Add("変化点");
            this.comboBox_Type.Items.Add("連続点");
            this.comboBox_Type.Items.Add("TP点");
            this.comboBox_Type.Location = new System.Drawing.Point(120, 0);
            this.comboBox_Type.Name = "comboBox_Type";
            this.comboBox_Type.Size = new System.Drawing.Size(120, 24);
            this.comboBox_Type.TabIndex = 7;
            this.comboBox_Type.TwoByte = ObveDex.Mobile.UIParts.StringType.ZenKaku;
            this.comboBox_Type.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.None;
            this.comboBox_Type.SelectedIndexChanged += new System.EventHandler(this.comboBox_Type_SelectedIndexChanged);
            // 
            // comboBox_Direction
            // 
            this.comboBox_Direction.CoordID = 0;
            this.comboBox_Direction.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Direction.Location = new System.Drawing.Point(120, 25);
            this.comboBox_Direction.Name = "comboBox_Direction";
            this.comboBox_Direction.Size = new System.Drawing.Size(120, 24);
            this.comboBox_Direction.TabIndex = 8;
            this.comboBox_Direction.TwoByte = ObveDex.Mobile.UIParts.StringType.ZenKaku;
            this.comboBox_Direction.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.None;
            this.comboBox_Direction.SelectedIndexChanged += new System.EventHandler(this.comboBox_Direction_SelectedIndexChanged);
            // 
            // comboBox_HT
            // 
            this.comboBox_HT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_HT.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_HT.Location = new System.Drawing.Point(120, 50);
            this.comboBox_HT.Max = 99.99;
            this.comboBox_HT.Min = -9.99;
            this.comboBox_HT.Name = "comboBox_HT";
            this.comboBox_HT.Size = new System.Drawing.Size(120, 24);
            this.comboBox_HT.TabIndex = 9;
            this.comboBox_HT.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Normal;
            // 
            // comboBox_StakeH
            // 
            this.comboBox_StakeH.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_StakeH.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_StakeH.Location = new System.Drawing.Point(120, 75);
            this.comboBox_StakeH.Max = 99.99;
            this.comboBox_StakeH.Min = -9.99;
            this.comboBox_StakeH.Name = "comboBox_StakeH";
            this.comboBox_StakeH.Null = true;
            this.comboBox_StakeH.Size = new System.Drawing.Size(120, 24);
            this.comboBox_StakeH.TabIndex = 10;
            this.comboBox_StakeH.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Category;
            // 
            // XSectionFirstPrmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Back;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Next;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.HelpContents = "surv_xsect_stpt";
            this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.None;
            this.MenuItemEndVisible = true;
            this.Name = "XSectionFirstPrmForm";
            this.Text = "横断観測";
            this.ButtonCancelClick += new System.EventHandler(button_Prev_Click);
            this.ButtonOKClick += new System.EventHandler(button_Next_Click);
            this.panel_Button.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data">横断観測データクラス</param>
        /// <returns>なし</returns>
        public XSectionFirstPrmForm(XSecData data)
        {
            try
            {
                // Assigned before InitializeComponent and the selection below, because setting
                // SelectedIndex fires comboBox_Type_SelectedIndexChanged, which writes into
                // m_Data.
                m_Data = data;                                      // 横断観測データクラス            
                InitializeComponent();                              // フォームメンバ初期化

                // Fires the type handler, so the data starts as a regular point (index 0).
                comboBox_Type.SelectedIndex = 0;                    // 種別
            }
            catch (Exception e) { ExceptionMessage.Show(e); }
        }
        /// <summary>
        /// 戻るボタン
        /// </summary>
        /// <param name="sender">イベント送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        /// <returns>なし</returns>
        void Event_ButtonPrev_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Back only closes this form; the only values already in m_Data are those the
                // combo handlers stored.
                this.Close();
            }
            catch (Exception err) { ExceptionMessage.Show(err); }
        }
        /// <summary>
        /// 次へボタン
        /// </summary>
        /// <returns>なし</returns>
        void Event_ButtonNext_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only the stake length goes into m_Data; the target height is stored through
                // TargetSetReg instead.
                m_Data.HeightStake = comboBox_StakeH.Data;                    // 杭の高さ
                // Pushes the entered values onto each box's stack.
                comboBox_StakeH.WriteStack();
                comboBox_HT.WriteStack();

                TargetSetReg.WriteCurrent(comboBox_HT.Data);                  // ターゲットの高さ   

                // Set before the modal dialog, so the activation that follows its closing leaves
                // the combo boxes alone.
                m_OnActivatedBlock = true;

                // 最初の観測画面
                using (XSectionMeasureForm form = new XSectionMeasureForm(m_Data, true))
                {
                    // A Cancel or any other non-OK result stays on this form without creating the
                    // settings page; the flag is cleared first so the next activation reloads the
                    // boxes.
                    if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        m_OnActivatedBlock = false;
                        return;
                    }
                }

                // 入力画面に移動
                MoveToThe_XSectionPrmPage();
                // Cleared only after the page switch, so any activation raised by the move is also
                // skipped.
                m_OnActivatedBlock = false;
            }
            catch (Exception err) { ExceptionMessage.Show(err); }
        }
        /// <summary>
        /// 設定画面に移動
        /// </summary>
        /// <returns>なし</returns>
        private void MoveToThe_XSectionPrmPage()
        {
            // Created and added only once; later calls just move to the existing page.
            if (m_XSectionPrm == null)
            {
                m_XSectionPrm = new XSectionPrmForm(m_Data);         // 横断観測の設定フォーム
                this.Add(m_XSectionPrm);
            }
            this.MoveToThePage(m_XSectionPrm);
        }
        /// <summary>
        /// メニューの終了イベント　(上書きメソッド)
        /// </summary>
        /// <param name="sender">イベント送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        protected override void OnMenuItemEndClick(object sender, System.EventArgs e)
        {
            try
            {
                // Ending from the menu is handed to the page manager, tagged as an end during the
                // first measurement.
                m_Data.XSectionPageFrom.AskEndModule(XSectionPageManage.XSectionMsrEndType.FirstMsr);
            }
            catch (Exception err) { ExceptionMessage.Show(err); }
        }
        /// <summary>
        /// アクティブになったとき(上書きメソッド)
        /// </summary>
        /// <returns>なし</returns>
        protected override void OnActivated()
        {
            try
            {
                base.OnActivated();
                // Skipped while Next has the measurement dialog open.
                if (m_OnActivatedBlock == false)
                {
                    // Runs first: it replaces the direction items and resets the choice to index
                    // 0, which fires the direction handler and sets the data back to right side
                    // first.
                    SetComboBox_Direction();                // 方向のコンボボックスを設定

                    // When the type index is not 1, the type box is passed to
                    // m_Data.SetComboBox_Type; at index 1 that call is skipped and the current
                    // selection is kept.
                    if (comboBox_Type.SelectedIndex != 1)   // 最初の１回目以外は前の値を利用
                        m_Data.SetComboBox_Type(comboBox_Type);

                    // The target height is reset to 0.0 rather than restored from the stack.
                    comboBox_HT.ReadStack_Height((Distance)0.0);        // スタックされた値は使わない
                    // The stake length is read from the stack kept under
                    // SurveyXSection.StackStakeHeight, with Distance.DataEmpty passed as the
                    // default.
                    comboBox_StakeH.ReadStack(SurveyXSection.StackStakeHeight, Distance.DataEmpty);

                    // A TP number of -1 forces index 0, which fires the type handler again and
                    // sets a regular point.
                    if (m_Data.TPNumber == -1)
                    {
                        comboBox_Type.SelectedIndex = 0;    // TP2回目移行はTPを利用不可にする       
                    }
                    SetViewData();
                }
            }
            catch (Exception e) { ExceptionMessage.Show(e); }
        }
        /// <summary>
        /// 表示データを設定
        /// </summary>
        /// <returns>なし</returns>
        private void SetViewData()
        {
            // The help text is fixed; invalidating the picture box makes it repaint after a
            // change.
            textBox_Mes.Text = Properties.Resources.Help_PrmFirst;
            pictureBox_Mes.Invalidate();
        }
        /// <summary>
        /// オリジナル_ペイントイベント(上書きメソッド)
        /// </summary>
        /// <param name="draw">描画オブジェクト</param>
        protected override void OnPaintDraw(DrawDraw draw)
        {
            try
            {
                // Drawing is delegated to XSectionDraw with the current data; any error is shown
                // rather than thrown out of the paint.
                XSectionDraw.Draw(draw, m_Data, 1);
            }
            catch (Exception e) { ExceptionMessage.Show(e); }
        }
        /// <summary>
        /// 種別のコンボボックスイベント
        /// </summary>
        /// <returns>なし</returns>
        private void comboBox_Type_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Cases follow the selected index, not the item text. Any index other than 1, 2 or
                // 3, including -1, falls to the default and sets a regular point.
                switch (comboBox_Type.SelectedIndex)
                {
                    case 0:
                    default:
                        m_Data.XSectionPointType = XSectionPointType.Regular;       // 変化点
                        break;
                    case 1:
                        // Index 1 hands the box to m_Data.TurningPointNew instead of setting a
                        // type directly.
                        m_Data.TurningPointNew(comboBox_Type);                      // ターニングポイント
                        break;
                    case 2:
                        m_Data.XSectionPointType = XSectionPointType.Continue;      // 連続点
                        break;
                    case 3:
                        m_Data.XSectionPointType = XSectionPointType.Center;        // 杭心                         
                        // Index 3 also sets the TP number to XMeasureCalc.Center, alongside the
                        // center point type.
                        m_Data.TPNumber = XMeasureCalc.Center;                  
                        break;
                }
            }
            catch (Exception err) { ExceptionMessage.Show(err); }
        }
        /// <summary>
        /// 方向のコンボボックスイベント
        /// </summary>
        /// <returns>なし</returns>
        private void comboBox_Direction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Index 0 is the right-hand item and index 1 the left, because
                // SetComboBox_Direction adds them in that order; any other index, including -1, is
                // treated as left.
                if (comboBox_Direction.SelectedIndex == 0)
                {
                    m_Data.LeftSideFirst = XMeasureCalc.RightLeft.Right;    // 右側
                }
                else
                {
                    m_Data.LeftSideFirst = XMeasureCalc.RightLeft.Left;     // 左側
                }
                // Refreshes the help text and picture so the display follows the chosen side.
                SetViewData();
            }
            catch (Exception err) { ExceptionMessage.Show(err); }
        }
        /// <summary>
        /// 方向のコンボボックスを設定
        /// </summary>
        /// <returns>なし</returns>
        private void SetComboBox_Direction()
        {
            // The item texts depend on the start point; for a start point not listed below, no
            // items are added.
            comboBox_Direction.Items.Clear();
            switch (m_Data.XSectionStartPoint)
            {
                case XSectionStartPoint.Center:
                case XSectionStartPoint.BM_Center:
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_CenterRight);    // 右              
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_CenterLeft);     // 左               
                    break;
                case XSectionStartPoint.PrevPoint:
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_PrevRight);      // 右               
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_Prev_Left);       // 左                
                    break;
                case XSectionStartPoint.TurningPoint:
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_TPRight);        // 右             
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_TPLeft);         // 左                
                    break;
                case XSectionStartPoint.Width:
                case XSectionStartPoint.BM_Width:
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_WidthRight);     // 右              
                    comboBox_Direction.Items.Add(Properties.Resources.View_Ref_WidthLeft);      // 左    
                    break;
            }      
            // After Clear the index is -1, so setting 0 fires
            // comboBox_Direction_SelectedIndexChanged and resets the first side to right every
            // time the list is rebuilt.
            comboBox_Direction.SelectedIndex = 0;
        }
    }
}
