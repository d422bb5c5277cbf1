/*
 * A dialog for entering or editing the height of one survey point. The constructor chosen sets the
 * mode: new entry starts from an empty SurveyCoordinate, and edit mode starts from the coordinate
 * passed in. N and E stay read-only, and the height box gets the initial focus. On OK, the N, E
 * and Z values are read into a Coordinate and checked. In new-entry mode the point is added to the
 * database; in edit mode it is updated by the routine that matches its point type. The saved point
 * is then left alone in CoordinateList, WriteStack and CloseOK run, and errors are shown in a
 * message box instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// --------------------------------------------------
    /// <summary>
    /// 高さ入力画面クラス
    /// </summary>
    /// <remarks></remarks>
    /// --------------------------------------------------
    sealed internal class XSectionInputHeightForm : BaseInputCoordinateForm
    {
        /// --------------------------------------------------
        /// <summary>
        /// コンポーネントの配置の定義
        /// </summary>
        /// --------------------------------------------------
        private IContainer components;

        // 編集モードフラグ
        private bool m_EditMode = false;

        // ----------------------------------------------------------------
        // 初期化処理
        // ----------------------------------------------------------------

        // イベントキャンセルボタンクリック
        private void form_ButtonCancel_Click(Object sender, EventArgs e)
        {
            // InitializeComponent hooks this to the base form's ButtonCancelClick event; it only
            // forwards to the handler that has the try/catch.
            Event_ButtonCancel_Click(sender, e);
        }

        // イベントOKボタンクリック
        private void form_ButtonOK_Click(Object sender, EventArgs e)
        {
            // InitializeComponent hooks this to ButtonOKClick, so the save logic runs inside
            // Event_ButtonOK_Click's exception handling.
            Event_ButtonOK_Click(sender, e);
        }

        // ----------------------------
        // 後始末に使用されるリソースをすべてクリーンアップします。
        // ----------------------------
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit dispose, but base.Dispose must run
            // in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ----------------------------------------------------------------
        // フォームコントロール実装部
        // ----------------------------------------------------------------
        // ------------
        // フォームコントール実装部
        // ------------
        private void InitializeComponent()
        {
            panel_Button.SuspendLayout();
            panel_Top.SuspendLayout();
            panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Name
            // 
            this.label_Name.BackColor = System.Drawing.Color.White;
            this.label_Name.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // label_CoordN
            // 
            this.label_CoordN.BackColor = System.Drawing.Color.White;
            this.label_CoordN.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // label_CoordE
            // 
            this.label_CoordE.BackColor = System.Drawing.Color.White;
            this.label_CoordE.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // label_CoordZ
            // 
            this.label_CoordZ.BackColor = System.Drawing.Color.White;
            this.label_CoordZ.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // comboBox_Name
            // 
            this.comboBox_Name.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_Name.Size = new System.Drawing.Size(130, 24);
            // 
            // comboBox_N
            // 
            this.comboBox_N.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_N.Size = new System.Drawing.Size(130, 24);
            // 
            // comboBox_E
            // 
            this.comboBox_E.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_E.Size = new System.Drawing.Size(130, 24);
            // 
            // comboBox_Z
            // 
            this.comboBox_Z.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_Z.Size = new System.Drawing.Size(130, 24);
            // 
            // label_Code
            // 
            this.label_Code.BackColor = System.Drawing.Color.White;
            this.label_Code.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_Code.Visible = false;
            // 
            // label_Note
            // 
            this.label_Note.BackColor = System.Drawing.Color.White;
            this.label_Note.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_Note.Visible = false;
            // 
            // label_Class
            // 
            this.label_Class.BackColor = System.Drawing.Color.White;
            this.label_Class.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // comboBox_Note
            // 
            this.comboBox_Note.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_Note.Size = new System.Drawing.Size(130, 24);
            // 
            // comboBox_Code
            // 
            this.comboBox_Code.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_Code.Size = new System.Drawing.Size(104, 24);
            // 
            // button_CodeList
            // 
            this.button_CodeList.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.button_CodeList.Visible = false;
            // 
            // comboBox_Class
            // 
            this.comboBox_Class.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.comboBox_Class.Size = new System.Drawing.Size(130, 24);
            // 
            // pictureBox_Mes
            // 
            this.pictureBox_Mes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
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
            this.panel_Top.Controls.SetChildIndex(this.label_Name, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_CoordN, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_CoordE, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_CoordZ, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_Name, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_N, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_E, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_Z, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_Code, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_Note, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_Class, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_Code, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_Note, 0);
            this.panel_Top.Controls.SetChildIndex(this.button_CodeList, 0);
            this.panel_Top.Controls.SetChildIndex(this.comboBox_Class, 0);
            // 
            // BaseInputCoordinateForm
            // 
            this.ActiveControl = this.comboBox_Z;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.HelpContents = "coord_input";
            this.Name = "XSectionInputHeightForm";
            this.Text = "座標入力";
            this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
            panel_Button.ResumeLayout(false);
            panel_Top.ResumeLayout(false);
            panel_Bottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// --------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>フォームデザイナで表示するために作成</remarks>
        /// --------------------------------------------------
        public XSectionInputHeightForm()
        {
            // DataCenter, CoordInput and the combo data are left unset here.
            InitializeComponent();
        }

        /// --------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dc">データセンタ</param>
        /// <remarks>新規入力モード用</remarks>
        /// --------------------------------------------------
        public XSectionInputHeightForm(DataCenter dc)
           : base()
        {
            InitializeComponent();
            DataCenter = dc;
            // New-entry mode: OK adds a new record built from the combo texts instead of updating
            // an existing one.
            m_EditMode = false;
            CoordInput = new SurveyCoordinate();
            InitializeComboBoxInputData();
        }

        /// --------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dc">データセンタ</param>
        /// <param name="coord">編集する座標データ</param>
        /// <remarks>編集モード用</remarks>
        /// --------------------------------------------------
        public XSectionInputHeightForm(DataCenter dc, SurveyCoordinate coord)
            : base()
        {
            InitializeComponent();
            DataCenter = dc;
            // Edit mode: the given coordinate becomes CoordInput, and OK later passes it to the
            // SurveyCoordinate constructor to build the updated record.
            m_EditMode = true;
            CoordInput = coord;
            InitializeComboBoxInputData();
        }

        /// --------------------------------------------------
        /// <summary>
        /// 軸名入力状況による
        /// コード・属性・Noteの入力可能化を行う。
        /// </summary>
        /// --------------------------------------------------
        protected override void OnInitalCodeVisible()
        {
            // In edit mode the point name can't be changed. If the height box is also read-only,
            // nothing on the form can be edited, so OK is disabled.
            if (m_EditMode)
            {
                comboBox_Name.ReadOnly = true;
                if (comboBox_Z.ReadOnly)
                {
                    this.ButtonOK.Enabled = false;
                }
            }
            // N,E
            comboBox_N.ReadOnly = true;
            // N and E are read-only in both modes, yet OK still reads their shown values into the
            // saved coordinate.
            comboBox_E.ReadOnly = true;
            // 不変
            label_Code.Visible = false;
            // Code and note are hidden in both modes, but AddToDB still copies whatever text these
            // combos hold into the new record.
            comboBox_Code.Visible = false;
            button_CodeList.Visible = false;
            label_Note.Visible = false;
            comboBox_Note.Visible = false;
        }

        /// --------------------------------------------------
        /// <summary>
        /// キャンセルボタンイベント
        /// </summary>
        /// --------------------------------------------------
        private void Event_ButtonCancel_Click(Object sender, EventArgs e)
        {
            try
            {
                // Cancel only closes the form and doesn't change CoordinateList or the database.
                Close();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// --------------------------------------------------
        /// <summary>
        /// OKボタンイベント
        /// </summary>
        /// --------------------------------------------------
        private void Event_ButtonOK_Click(Object sender, EventArgs e)
        {
            // The N, E and Z values are each cast to double. If any of them can't be cast, the
            // exception falls through to the general handler below, and nothing is saved.
            try
            {
                // 入力座標データ取得
                Coordinate coord = new Coordinate((double)comboBox_N.Data, (double)comboBox_E.Data, (double)comboBox_Z.Data);

                // DB登録
                if (m_EditMode == false)
                {
                    // 新規ポイント作成（DB登録）
                    AddToDB(coord);
                }
                else
                {
                    // 既存ポイント更新（DB更新）
                    UpdateToDB(coord);
                }
            }
            catch (DCException ex)
            {
                // DCException messages are shown as a plain error box, and any other exception
                // goes to ExceptionMessage.
                MesBox.Show(ex.Message, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // --------------------
        // 新規登録処理
        // --------------------

        /// --------------------------------------------------
        /// <summary>
        /// 新規に登録する。
        /// </summary>
        /// <param name="coord">座標値</param>
        /// <returns>成功:true、失敗:false</returns>
        /// --------------------------------------------------
        private bool AddToDB(Coordinate coord)
        {
            // 座標値の入出力
            SurveyCoordinate sc = GetCoordinateInputData_New(coord);

            // 入力チェック
            if (CheckInputCoordData(coord) == false)
            {
                // If the check fails, the record built above is dropped: nothing is saved and the
                // form stays open.
                return false;
            }

            // コード、点名存在チェック
            if (CheckSameNameNotExist(sc) == false)
            {
                // A name that already exists stops the add the same way, before anything is
                // written.
                return false;
            }

            // 座標値登録
            CoordinateControl.AddToDB_Coordinate(this.DataCenter, sc);

            // 登録座標値保持
            CoordinateList.Clear();
            // Clear then Add leaves CoordinateList holding only the newly saved point.
            CoordinateList.Add(sc);

            // コード、属性、備考を記憶
            WriteStack();

            // 後処理
            CloseOK();

            return true;
        }

        private SurveyCoordinate GetCoordinateInputData_New(Coordinate coord)
        {
            SurveyCoordinate sc = new SurveyCoordinate();
            // New points are always marked as manual entries with type 0. Name, code and note are
            // taken from the combo texts.
            sc.DataSource = SurveyCoordinate.DataSourceT.MANUAL;
            sc.Type = 0;
            sc.Coordinate = coord;
            sc.PointName = comboBox_Name.Text;
            sc.PointCode = comboBox_Code.Text;
            sc.Note = comboBox_Note.Text;
            return sc;
        }

        // --------------------
        // 更新処理
        // --------------------

        /// --------------------------------------------------
        /// <summary>
        /// 編集座標値を更新する。
        /// </summary>
        /// <param name="coord">座標値</param>
        /// <returns>成功:true、失敗:false</returns>
        /// --------------------------------------------------
        private bool UpdateToDB(Coordinate coord)
        {
            // 座標値の入出力
            SurveyCoordinate sc = GetCoordinateInputData_Edit(coord);

            // 入力チェック
            if (CheckInputCoordData(coord) == false)
            {
                // Unlike AddToDB there is no same-name check, because the name box is read-only in
                // edit mode.
                return false;
            }

            // 座標値更新
            int pointtype = CoordinateControl.ConvertPointType(sc.Type);
            // The converted point type selects the update routine. Any value other than 4, 16, 1
            // or 2 falls to the general UpdateToDB_Coordinate. For example, a Type that converts
            // to 16 is updated through the intermediate-point routine.
            switch (pointtype)
            {
                case 4:
                    CoordinateControl.UpdateToDB_OnlyCoordinate_ElementPnt(this.DataCenter, sc);
                    break;
                case 16:
                    CoordinateControl.UpdateToDB_OnlyCoordinate_IntermediatePnt(this.DataCenter, sc);
                    break;
                case 1:
                    CoordinateControl.UpdateToDB_OnlyCoordinate_ControlPoint(this.DataCenter, sc);
                    break;
                case 2:
                    CoordinateControl.UpdateToDB_OnlyCoordinate_BenchMark(this.DataCenter, sc);
                    break;
                default:
                    CoordinateControl.UpdateToDB_Coordinate(this.DataCenter, sc);
                    break;
            }
            // 登録座標値保持
            CoordinateList.Clear();
            // As in AddToDB, the list ends up holding exactly this record before WriteStack and
            // CloseOK run.
            CoordinateList.Add(sc);

            // コード、属性、備考を記憶
            WriteStack();

            // 後処理
            CloseOK();

            return true;
        }

        private SurveyCoordinate GetCoordinateInputData_Edit(Coordinate coord)
        {
            // The record is built from CoordInput, and only its Coordinate is overwritten. Its
            // Type therefore still comes from the edited point and decides which update routine
            // UpdateToDB calls.
            SurveyCoordinate sc = new SurveyCoordinate(CoordInput);
            sc.Coordinate = coord;
            return sc;
        }

    }   // XSectionInputHeightForm
}
