/*
 * Lets the user give the offset height either directly or as a slope percentage, and previews it
 * in a cross-section CAD view. Each edit recomputes OffsetData.Height and redraws a dashed line
 * from the origin to (Height, Width) with a stakeout icon, zoomed to fit. A line through E = 0 is
 * added on the next paint, once the new viewport is known. Next saves the inputs, runs
 * OffsetData.CalcStakeOutOffset and, on success, opens a single reused measurement form; Back
 * saves the input type and closes. The input type is persisted through OffsetStakeoutPrmIO, and
 * the height and slope values through the combo boxes' stacks.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common.Calculation;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// OffsetHeight_SelectPrmForm.
    /// </summary>
    internal sealed partial class OffsetPrmSelectForm : BaseFormNextPrev
    {
        #region Field

        /// <summary>
        /// Shared with the other offset screens; this form writes Height into it, and the
        /// calculation reads it.
        /// </summary>
        private OffsetData m_Data;
        private CadDraw m_CadDraw;
        private StakeoutMeasureForm m_StakeoutForm;
        /// <summary>
        /// Set by DrawLineAndIcon and consumed by the next Paint, so the center line is placed
        /// after the zoom has changed the viewport.
        /// </summary>
        private bool m_DrawCenterLine;

        /// <summary>
        /// These entities are created on the first draw and then moved and edited, so repeated
        /// redraws never add duplicates.
        /// </summary>
        private CadLineEntity m_LineEntity_Center;
        private CadLineEntity m_LineEntity ;
        private CadIconEntity m_StakeoutPtIcon ;
        #endregion

        /// <summary>
        /// コンストラクタ(フォーム・デザイナ用)
        /// </summary>
        private OffsetPrmSelectForm()
        {
            // Used only by the designer; m_Data and m_CadDraw stay null.
            this.InitializeComponent();
        }

        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OffsetPrmSelectForm(OffsetData data)
        {
            // Construction errors are shown instead of thrown, so the form can exist without
            // m_CadDraw if InitializeComponent fails.
            try
            {
                m_Data = data;

                this.InitializeComponent();

                // CadManager
                m_CadDraw = new CadDraw(this.xSectionCadControl);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }


        #region Event
        /// <summary>
        /// 次へボタン
        /// </summary>
        private void Event_ButtonNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Registers this form on the shared data so other screens holding the data can
                // reach it.
                m_Data.OffsetPrmSelectForm = this;

                // 入力方法に応じて高さを決める
                if (this.comboBox_InputType.SelectedIndex == 0)
                {
                    // Index 0 is direct height entry, matching DefSelectWayHeight.Height; only the
                    // box of the method in use saves its value to its stack.
                    m_Data.Height = comboBox_Height.Data;
                    comboBox_Height.WriteStack();
                }
                else
                {
                    // Slope mode derives the height from the width; for example, width 4.0 and
                    // slope 25 give 1.0.
                    m_Data.Height = CalcHeight(m_Data.Width, comboBox_Slope.Data);
                    comboBox_Slope.WriteStack();
                }

                // Saved before the calculation, so the input method is kept even when the
                // calculation fails and the form stays open.
                WritReg();

                // 算出画面へ
                if (this.m_Data.CalcStakeOutOffset())
                {
                    
                    // Reached only when the calculation succeeded, which is what guarantees
                    // StakeoutInfo is set for the next step.
                    this.MoveToTheStakeOutPage();
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Returns |clLength| × slopeRate / 100, and both callers pass the offset width; width -4.0
        /// with slope 50 gives 2.0 and with slope -50 gives -2.0, so the sign comes only from the
        /// slope, while an empty or zero slope gives 0.
        /// </summary>
        public Distance CalcHeight(Distance clLength, Distance slopeRate)
        {
            Distance cd_height = 0;
            if (slopeRate.HasValue && slopeRate != 0)
            {
                cd_height = Math.Abs((double)(clLength)) * slopeRate / 100;
            }
            return cd_height;
        }

        /// <summary>
        /// 測定画面へ進む
        /// </summary>
        private void MoveToTheStakeOutPage()
        {
            // StakeoutInfo is non-null here because this runs only after a successful calculation.
            m_Data.TargetCoordinate = m_Data.StakeoutInfo.StakeoutCoordinate;

            // The measurement form is built and added once and reused on later visits; only its
            // turn-to coordinate is refreshed each time.
            if (m_StakeoutForm == null)
            {
				m_StakeoutForm = new OffsetStakeoutMeasureForm(m_Data);
                m_StakeoutForm.Text = this.Text;
                m_StakeoutForm.MenuItemEndVisible = true;
                m_StakeoutForm.EndMessage = Properties.Resources.QueMes_EndStakeout;
                Add(m_StakeoutForm);
            }
            m_StakeoutForm.TurnToCoord = m_Data.TargetCoordinate.Coordinate;

            MoveToThePage(m_StakeoutForm);
        }

        /// <summary>
        /// 戻るボタン
        /// </summary>
        private void Event_ButtonPrev_Click(object sender, EventArgs e)
        {
            try
            {
                WritReg();
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 入力方法変更
        /// </summary>
        private void Event_InputWay_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                bool isEnableHeight = false;
                // Index 0 shows the height box; any other index shows the slope box and its label
                // instead.
                isEnableHeight = (this.comboBox_InputType.SelectedIndex == 0);

                // 高さを決める
                this.comboBox_Height.Visible = isEnableHeight;
                this.comboBox_Slope.Visible = !isEnableHeight;

                this.label_Slope.Visible = !isEnableHeight;

                // 線を描画
                DrawLineAndIcon();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }

        }

        /// <summary>
        /// テキストボックスのフォーカスが外れた時
        /// </summary>
        private void Event_ComboBox_LostFocus(object sender, EventArgs e)
        {
            try
            {
                DrawLineAndIcon();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// CADコントロール再描画
        /// </summary>
        private void Event_CadControl_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // The flag makes the center line follow each preview update once instead of being
                // redrawn on every repaint.
                if (m_DrawCenterLine)
                {
                    DrawCenterLine(m_CadDraw);
                    m_DrawCenterLine = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }  

        #endregion

        #region Mehtod
        /// <summary>
        /// 起動
        /// </summary>
        protected override void OnPageLoad()
        {
            try
            {
                // ReadReg below sets the input-type index, which may raise SelectedIndexChanged
                // and draw once with the boxes' values before the stacks are read; DrawLineAndIcon
                // then runs again with the restored values.
                base.OnPageLoad();

                // レジストリ読み込み
                this.ReadReg();

                // 縦横断表示   
                this.comboBox_Height.ReadStack(StakeoutOffset.StackHeight, 0);
                // Both boxes load their last used values, defaulting to 0, before the preview is
                // drawn.
                this.comboBox_Slope.ReadStack(StakeoutOffset.StackSlope, 0);

                this.DrawLineAndIcon();

                // Zooms to the drawn extent with a margin of 30, replacing the window set inside
                // DrawLineAndIcon for the first display.
                this.xSectionCadControl.SetExtentMargin(30);
                this.xSectionCadControl.ZoomExtent();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 線とアイコンを描画する
        /// </summary>
        private void DrawLineAndIcon()
        {
            // 縦横断表示   
            if (this.comboBox_InputType.SelectedIndex == 0)
            {
                // The height is recomputed from the inputs on each redraw, so OffsetData.Height
                // matches the preview even before Next is pressed.
                m_Data.Height = comboBox_Height.Data;
            }
            else
            {
                m_Data.Height = CalcHeight(m_Data.Width, comboBox_Slope.Data);
            }

            Coordinate coordStart = new Coordinate(0, 0);
            // The first argument is N and the second E, so height is drawn along N and width along
            // E; height 1.0 and width 4.0 end at (1.0, 4.0).
            Coordinate coordEnd = new Coordinate(m_Data.Height, m_Data.Width);

            // 線
            if (m_LineEntity == null)
            {
                this.m_LineEntity = m_CadDraw.DrawLine(coordStart, coordEnd, CadDraw.CadDrawColor.RedCrayon, CadEntity.LineStyle.DASHED);
            }
            else
            {
                this.m_LineEntity.LocationEnd = coordEnd;
                m_CadDraw.EditEntity(this.m_LineEntity);
            }

            // アイコン
            if (m_StakeoutPtIcon == null)
            {
                this.m_StakeoutPtIcon = m_CadDraw.DrawIcon(IconType.Stakeout_Point, coordEnd);
            }
            else
            {
                this.m_StakeoutPtIcon.Location = coordEnd;
                m_CadDraw.EditEntity(this.m_StakeoutPtIcon);
            }

            // ズーム調整
            Coordinate[] screenSize;
            {
                screenSize = new Coordinate[2];
                screenSize[0] = coordStart;
                screenSize[1] = coordEnd;
            }
            // Fits the view to the line's two ends; this new viewport is what DrawCenterLine reads
            // on the next paint.
            m_CadDraw.ZoomWindow(screenSize);

            m_DrawCenterLine = true;
        }

        /// <summary>
        /// フォームアクティブへ
        /// </summary>
        protected override void OnActivated()
        {
            try
            {
                base.OnActivated();

                
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = MesBox.Show(
                    Properties.Resources.QueMes_EndStakeout,
                    MessageBoxIcon.Question);

                if (DialogResult.Yes == result)
                {
                    // Only a Yes answer closes all the pages.
                    this.CloseAll(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }

        }
        
        /// <summary>
        /// ボタンキャプションを変更する
        /// </summary>
        public void ChangeButtonCaption(bool mode)
        {
            // false sets Next/Back captions, true sets Measure/Prev.
            if (!mode)
            {
                this.ButtonOKType = ButtonOKType.Next;
                this.ButtonCancelType = ButtonCancelType.Back;
            }
            else
            {
                this.ButtonOKType = ButtonOKType.Measure;
                this.ButtonCancelType = ButtonCancelType.Prev;
            }
        }
        #endregion

        #region Register

        /// <summary>
        /// レジストリ読み込み
        /// </summary>
        private void ReadReg()
        {
            OffsetStakeoutPrmIO offseticeio = new OffsetStakeoutPrmIO();
            offseticeio.Read();
            // The stored enum value is used directly as the combo index, which depends on Height =
            // 0 and Slope = 1 matching the item order.
            this.comboBox_InputType.SelectedIndex = (int)offseticeio.SelectWayHeight;
        }

        /// <summary>
        /// レジストリ書込み
        /// </summary>
        private void WritReg()
        {
            OffsetStakeoutPrmIO offseticeio = new OffsetStakeoutPrmIO();
            // Reads first so the object holds the stored settings before only SelectWayHeight is
            // changed and written.
            offseticeio.Read();
            offseticeio.SelectWayHeight = (OffsetData.DefSelectWayHeight)this.comboBox_InputType.SelectedIndex;
            offseticeio.Write();
        }
        #endregion

        public void DrawCenterLine(CadDraw cadDraw)
        {
            // 画面領域取得
            Coordinate[] screenSize = cadDraw.CadControl.GetCurrentViewport();
            // The line spans the visible N range at E = 0, marking where the width is zero at any
            // zoom level.
            Coordinate coord = new Coordinate(0, 0);

            // 座標
            Coordinate coordStart = new Coordinate(screenSize[0].N, coord.E);
            Coordinate coordEnd = new Coordinate(screenSize[1].N, coord.E);   

            // 線
            if (m_LineEntity_Center == null)
            {
                // Created on the first paint; later paints move both ends to the current viewport.
                this.m_LineEntity_Center = cadDraw.DrawLine(coordStart, coordEnd, CadDraw.CadDrawColor.CommonLine);
            }
            else
            {
                this.m_LineEntity_Center.LocationStart = coordStart;
                this.m_LineEntity_Center.LocationEnd = coordEnd;
                cadDraw.EditEntity(this.m_LineEntity_Center);
            }              
        }
    }
}
