/*
 * Sets up a form for measuring a cross-section road point. The public constructor keeps the passed
 * XSecRoadData, runs the designer setup, hides the angle and point-name controls, disables OK and
 * points Station at the data center's current station. The designer wires the form's ButtonOKClick
 * and ButtonCancelClick to the form_ handlers, which pass straight to the Event_ handlers. OK
 * writes the ComboBox_HT stack, raises ButtonOK_Click for subscribers and closes the form. Cancel
 * closes the form only when no measurement is running.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.App;

namespace ObveDex.Mobile.App
{
    internal sealed partial class XSecRoadPointMeasureForm : BaseMeasureForm
    {
        /// <summary>
        /// Set only by the public constructor; the designer-only constructor leaves it null.
        /// </summary>
        private XSecRoadData m_Data;
        //..........................................................................
        /// <summary>
        /// コンストラクタ（デザイナ専用）
        /// </summary>
        //..........................................................................
        private XSecRoadPointMeasureForm()
        {
            // Runs the designer setup only, so m_Data and Station stay unset.
            InitializeComponent();
        }

        //..........................................................................
        /// <summary>
        /// コンストラクタ
        /// </summary>
        //..........................................................................
        /// <param name="data"></param>
        public XSecRoadPointMeasureForm(XSecRoadData data)
        {
            // Any failure during setup is shown to the user instead of thrown, so the caller still
            // gets a form, possibly only partly set up.
            try
            {
                m_Data = data;

                InitializeComponent();
                SetFormCtrl();

                // Assigns the data center's CurrentStation object itself; XSectionMeasureForm
                // instead copies it into a new Station. A null data argument throws here and ends
                // up in the catch.
                Station = m_Data.DataCenter.CurrentStation;
            }
            catch (Exception e)
            {
                ExceptionMessage.Show(e);
            }
        }

        //..........................................................................
        /// <summary>
        /// 画面の各コントロールの表示・非表示、内容を設定する
        /// </summary>
        //..........................................................................
        private void SetFormCtrl()
        {
            this.ViewControl.ControlAngle.Visible = false;
            // OK starts disabled.
            this.ViewControl.ControlOK.Enabled = false;
            this.ViewControl.ControlPointName.Visible = false;
            this.ViewControl.ControlPointNameLabel.Visible = false;
            Message = Properties.Resources.MessageSightTarget;
        }
        //.......................................................................
        /// <summary>
        /// ＯＫボタンが押された場合に発生するイベント
        /// </summary>
        //.......................................................................
        /// <remarks>
        /// ＯＫボタンが押された場合に発生するイベント
        /// </remarks>
        public event EventHandler ButtonOK_Click;
        
        //.........................................................................
        /// <summary>
        /// OKボタン押下時の処理を行う
        /// </summary>
        //.........................................................................
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The stack is written before subscribers run and before the form closes.
                this.ComboBox_HT.WriteStack();
                // The null check lets OK close the form even when nothing has subscribed to
                // ButtonOK_Click.
                if (ButtonOK_Click != null)
                    ButtonOK_Click(this, EventArgs.Empty);
                // If a subscriber throws, Close is skipped and the form stays open while the error
                // is shown.
                this.Close();
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }
        //.........................................................................
        /// <summary>
        /// キャンセルボタン押下時の処理を行う
        /// </summary>
        //.........................................................................
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void Event_ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // While IsMeasuring reports true, Cancel does nothing.
                if (!IsMeasuring())
                    this.Close();
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }
        /// <summary>
        /// Wired to ButtonOKClick by the designer.
        /// </summary>
        private void form_ButtonOK_Click( object sender, EventArgs e )
        {
            Event_ButtonOK_Click( sender, e );
        }

        /// <summary>
        /// Wired to ButtonCancelClick by the designer.
        /// </summary>
        private void form_ButtonCancel_Click( object sender, EventArgs e )
        {
            Event_ButtonCancel_Click( sender, e );
        }
    }
}
