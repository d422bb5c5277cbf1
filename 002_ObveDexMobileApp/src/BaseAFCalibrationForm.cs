/*
 * Base form for the auto-focus calibration pages, tying the on-screen battery and laser-pointer
 * icons to events from a TSControl instance. Instrument events may arrive off the UI thread, so
 * each handler routes its icon update through LoadInvoke. The first form built with calibration
 * data loads the title and dialog strings from resources into static and shared storage, and later
 * forms reuse them. Cancel stops a running distance measurement, or otherwise asks for
 * confirmation before closing every page. Helper methods resize a title label to fit its text and
 * put an icon right after it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Communications;

namespace ObveDex.Mobile.App
{
    internal class BaseAFCalibrationForm : BaseFormNextPrevPicture
    {
        /// <summary>
        /// Shared by all instances and set once the title and message resources are loaded, so the
        /// XML is read only by the first form constructed with data.
        /// </summary>
        private static bool m_ReadFlag = false;
        /// <summary>
        /// Filled by ReadTitle and applied as the caption of every data-constructed form; empty
        /// until the first read.
        /// </summary>
        private static string m_TitleName = string.Empty;

        protected TSControl tsControl;
        private ObveDex.Mobile.UIParts.BasePictureBox pictureBox_BattEx;
        private ObveDex.Mobile.UIParts.BasePictureBox pictureBox_BattLeft;
        private ObveDex.Mobile.UIParts.BasePictureBox pictureBox_BattRight;
        private ObveDex.Mobile.UIParts.BasePictureBox pictureBox_LaserPointer;
        private delegate void funcDelegate();

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only by the data constructor; stays null for forms built with the parameterless
        /// constructor.
        /// </summary>
        protected AFCalibrationData Data
        {
            get; private set;
        }

        #region リソースの破棄
        protected override void Dispose(bool disposing)
        {
            // tsControl was created inside this container, so disposing the container also
            // disposes tsControl.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Windows フォーム デザイナで生成されたコード
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.tsControl = new ObveDex.Mobile.Communications.TSControl(this.components);
            this.pictureBox_BattRight = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.pictureBox_BattLeft = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.pictureBox_BattEx = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.pictureBox_LaserPointer = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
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
            this.panel_Top.Controls.Add(this.pictureBox_BattEx);
            this.panel_Top.Controls.Add(this.pictureBox_BattLeft);
            this.panel_Top.Controls.Add(this.pictureBox_BattRight);

            this.panel_Top.Controls.Add(this.pictureBox_LaserPointer);
            this.panel_Top.Size = new System.Drawing.Size(296, 129);
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.Location = new System.Drawing.Point(0, 129);
            this.panel_Bottom.Size = new System.Drawing.Size(296, 85);
            // 
            // tsControl
            // 
            this.tsControl.LaserPointerChanged += new System.EventHandler(this.tsControl_LaserPointerChanged);
            this.tsControl.BatteryChanged += new System.EventHandler(this.tsControl_BatteryChanged);
            // 
            // pictureBox_BattRight
            // 
            this.pictureBox_BattRight.Location = new System.Drawing.Point(308, 101);
            this.pictureBox_BattRight.Name = "pictureBox_BattRight";
            this.pictureBox_BattRight.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_BattRight.TabIndex = 16;
            // 
            // pictureBox_BattLeft
            // 
            this.pictureBox_BattLeft.Location = new System.Drawing.Point(296, 101);
            this.pictureBox_BattLeft.Name = "pictureBox_BattLeft";
            this.pictureBox_BattLeft.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_BattLeft.TabIndex = 17;
            // 
            // pictureBox_BattEx
            // 
            this.pictureBox_BattEx.Location = new System.Drawing.Point(296, 101);
            this.pictureBox_BattEx.Name = "pictureBox_BattEx";
            this.pictureBox_BattEx.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_BattEx.TabIndex = 18;          
            // 
            // pictureBox_LaserPointer
            // 
            this.pictureBox_LaserPointer.Location = new System.Drawing.Point(296, 1);
            this.pictureBox_LaserPointer.Name = "pictureBox_LaserPointer";
            this.pictureBox_LaserPointer.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_LaserPointer.TabIndex = 8;
            this.pictureBox_LaserPointer.Click += new System.EventHandler(this.pictureBox_LaserPointer_Click);                    
            // 
            // BaseAFCalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Menu;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Dist;
            this.MenuItemEndVisible = true;
            this.Name = "BaseAFCalibrationForm";
            this.Text = "Auto focus calibration";
            this.ButtonCancelClick += new System.EventHandler(form_ButtonCancel_Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Leaves Data null and neither loads resources nor sets the title.
        /// </summary>
        public BaseAFCalibrationForm()
        {
            InitializeComponent();

            Init();
        }

        public BaseAFCalibrationForm(AFCalibrationData data)
        {
            InitializeComponent();

            Init();

            this.Data = data;

            // Resources load before the title is assigned, so even the first form gets the read
            // title; m_ReadFlag then blocks repeat reads.
            if (!m_ReadFlag)
            {
                MyXMLDocumentRead_AFCalib xmlRead = new MyXMLDocumentRead_AFCalib("CommonResources");
                xmlRead.ReadTitle(new BaseMyXMLDocumentRead.XMLReadCallBackFunc(this.ReadTitle));
                xmlRead.ReadData("Message", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(this.ReadMessage));
                m_ReadFlag = true;
            }

            // タイトル設定
            base.Text = m_TitleName;
        }

        private void Init()
        {
        }

        /// <summary>
        /// Gives the panels, status icons and message box one shared background; it is virtual, so
        /// derived pages may extend it.
        /// </summary>
        protected virtual void SetBackColor(Color color)
        {
            this.panel_Top.BackColor = color;
            this.panel_Bottom.BackColor = color;
            this.panel_Button.BackColor = color;
            this.panel_ButtonOK.BackColor = color;

            this.pictureBox_LaserPointer.BackColor = color;
            this.pictureBox_BattEx.BackColor = color;
            this.pictureBox_BattLeft.BackColor = color;
            this.pictureBox_BattRight.BackColor = color;

            this.textBox_Mes.BackColor = color;
        }

        /// <summary>
        /// Whatever node the title read passes in becomes the shared title; a later call would
        /// overwrite an earlier one.
        /// </summary>
        private void ReadTitle(XmlNode reader)
        {
            m_TitleName = reader.InnerText;
        }

        /// <summary>
        /// Copies each recognised message node into the shared Resource table for later dialogs;
        /// node names not listed here are ignored.
        /// </summary>
        private void ReadMessage(XmlNode reader)
        {
            if (reader.Name.Equals("QueMes_EndSurvey"))
            {
                Resource.SetString(Resource.MessageIndex.QueMes_EndSurvey, reader);
            }
            else if (reader.Name.Equals("QueMes_Title"))
            {
                Resource.SetString(Resource.MessageIndex.QueMes_Title, reader);
            }
            else if (reader.Name.Equals("WarMes_Title"))
            {
                Resource.SetString(Resource.MessageIndex.WarMes_Title, reader);
            }
            else if (reader.Name.Equals("MessageButtonOK"))
            {
                Resource.SetString(Resource.MessageIndex.MessageButtonOK, reader);
            }
            else if (reader.Name.Equals("MessageButtonCancel"))
            {
                Resource.SetString(Resource.MessageIndex.MessageButtonCancel, reader);
            }
            else if (reader.Name.Equals("MessageButtonYes"))
            {
                Resource.SetString(Resource.MessageIndex.MessageButtonYes, reader);
            }
            else if (reader.Name.Equals("MessageButtonNo"))
            {
                Resource.SetString(Resource.MessageIndex.MessageButtonNo, reader);
            }
        }

        #region ボタン関連

        /// <summary>
        /// [Cancel]ボタンイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void form_ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // 測距中なら…
                if (tsControl.MeasureDistStatus.Measuring == TSControl.MeasuringType.MsrDistStatus)
                {
                    // Cancel during a distance measurement only stops it; the end-confirmation
                    // dialog appears only when no measurement is running.
                    TSControl.MeasureStopDist();
                }
                else
                {
                    // 測距じゃないなら…
                    // 終了メニュー画面になる。
                    OnMenuItemEndClick(sender, e);
                }
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        /// <summary>
        /// [終了]メニューイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            // Asks for confirmation using the strings loaded by ReadMessage; answering No leaves
            // the page open and unchanged.
            try
            {
                // 終了画面に移る前に確認メッセージを表示する
                if (DialogResult.Yes == MesBox.Show(Resource.GetString(Resource.MessageIndex.QueMes_EndSurvey), Resource.GetString(Resource.MessageIndex.QueMes_Title), MessageBoxButtons.YesNo, MessageBoxIcon.Question, Resource.GetString(Resource.MessageIndex.MessageButtonYes), Resource.GetString(Resource.MessageIndex.MessageButtonNo)))
                {
                    // Passes true to EnableFocusAutoCalibration before CloseAll closes the pages.
                    tsControl.EnableFocusAutoCalibration(true);
                    CloseAll(true);
                }
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        #endregion

        /// <summary>
        /// Stops any distance measurement again on each page load, and switches the cancel button
        /// to ReDist and the map icon to Dist, replacing the designer's Menu cancel type.
        /// </summary>
        protected override void OnPageLoad()
        {
            try
            {
                base.OnPageLoad();

                //測距を停止する 念のためここでも止めておく
                TSControl.MeasureStopDist();

                // ボタン設定
                base.ButtonCancelType = ButtonCancelType.ReDist;

                // map tsマーク
                base.MapTsIcon = MapTsType.Dist;
            }

            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        #region レーザーポインタ
        /// <summary>
        /// レーザーポインタ変更ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsControl_LaserPointerChanged(object sender, System.EventArgs e)
        {
            // 直接コントロールの操作をすると、InvalidOperationExceptionになる。
            // 下記を追加することで回避。
            try
            {
                // Exceptions from the marshalled update are caught here and shown, not propagated
                // back to the event source.
                funcDelegate s = new funcDelegate(this.ChangedLaserPointer);
                LoadInvoke(s);
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        /// <summary>
        /// レーザーポインタ変更ハンドラsub
        /// </summary>
        private void ChangedLaserPointer()
        {
            // レーザーポインタ状態取得
            switch (tsControl.LaserPointer)
            {
                // オフ
                case ObveDex.Mobile.Communications.TSControl.HardwareSwitch.Off:

                    // With the pointer off, the off icon is shown only if the instrument reports
                    // having a laser pointer; otherwise the icon is cleared so nothing is drawn.
                    if (tsControl.InstInformation.LaserPointer)
                    {
                        // レーザー無しのマーク
                        this.pictureBox_LaserPointer.Icon = AppResources.LoadIcon(IconType.LaserPointer_Off);
                    }
                    else
                    {
                        // 表示無し
                        this.pictureBox_LaserPointer.Icon = null;
                    }
                    break;

                // オン
                case ObveDex.Mobile.Communications.TSControl.HardwareSwitch.On:

                    // レーザーありのマーク
                    this.pictureBox_LaserPointer.Icon = AppResources.LoadIcon(IconType.LaserPointer_On);
                    break;

                default:
                    //ここには来ない
                    break;
            }
        }
        #endregion

        #region バッテリー
        /// <summary>
        /// バッテリー変更ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsControl_BatteryChanged(object sender, System.EventArgs e)
        {
            // 直接コントロールの操作をすると、InvalidOperationExceptionになる。
            // 下記を追加することで回避。
            try
            {
                funcDelegate s = new funcDelegate(this.ChangedBattery);
                LoadInvoke(s);
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        /// <summary>
        /// バッテリーアイコン取得
        /// </summary>
        /// <param name="battery">バッテリー</param>
        /// <returns></returns>
        private System.Drawing.Icon GetBatteryIcon(int battery, bool mode)
        {
            // The start value doubles as the fallback: a level outside 0 to 100, such as -1 or
            // 120, matches no branch and yields Battery_0 even when mode is false.
            IconType id = IconType.Battery_0;

            if (mode)
            {
                // A mode of true picks the internal Battery_ icon set and false picks the external
                // BatteryEx_ set. Levels fall into 20-point bands with each upper bound inclusive,
                // so 20 gives the 20 icon, 21 and 40 give the 40 icon, and only exactly 0 gives
                // the 0 icon.
                if (battery == 0)
                {
                    id = IconType.Battery_0;
                }
                else if (0 < battery && battery <= 20)
                {
                    id = IconType.Battery_20;
                }
                else if (20 < battery && battery <= 40)
                {
                    id = IconType.Battery_40;
                }
                else if (40 < battery && battery <= 60)
                {
                    id = IconType.Battery_60;
                }
                else if (60 < battery && battery <= 80)
                {
                    id = IconType.Battery_80;
                }
                else if (80 < battery && battery <= 100)
                {
                    id = IconType.Battery_100;
                }
            }
            else
            {
                if (battery == 0)
                {
                    id = IconType.BatteryEx_0;
                }
                else if (0 < battery && battery <= 20)
                {
                    id = IconType.BatteryEx_20;
                }
                else if (20 < battery && battery <= 40)
                {
                    id = IconType.BatteryEx_40;
                }
                else if (40 < battery && battery <= 60)
                {
                    id = IconType.BatteryEx_60;
                }
                else if (60 < battery && battery <= 80)
                {
                    id = IconType.BatteryEx_80;
                }
                else if (80 < battery && battery <= 100)
                {
                    id = IconType.BatteryEx_100;
                }
            }
            return AppResources.LoadIcon(id);
        }

        /// <summary>
        /// バッテリー変更ハンドラsub
        /// </summary>
        private void ChangedBattery()
        {
            // バッテリー状態取得
            switch (tsControl.BatteryInfo.Type)
            {
                // When either internal battery is in use, both the left and right icons are shown,
                // each with its own level, and the external one is hidden.
                case TSControl.CurrentUsed.Left:
                case TSControl.CurrentUsed.Right:
                    this.pictureBox_BattLeft.Visible = true;
                    this.pictureBox_BattRight.Visible = true;
                    this.pictureBox_BattEx.Visible = false;

                    this.pictureBox_BattLeft.Icon = this.GetBatteryIcon(tsControl.BatteryInfo.BatteryLeft, true);
                    this.pictureBox_BattRight.Icon = this.GetBatteryIcon(tsControl.BatteryInfo.BatteryRight, true);
                    // BattRight overlaps BattLeft by 12 pixels (x 308 versus 296, both 24 wide),
                    // so raising it keeps the right icon whole on top.
                    this.pictureBox_BattRight.BringToFront();
                    break;

               // External power shows only BattEx, which shares BattLeft's position, and brings it
               // to the front over the hidden pair.
               case TSControl.CurrentUsed.External:
                    this.pictureBox_BattLeft.Visible = false;
                    this.pictureBox_BattRight.Visible = false;
                    this.pictureBox_BattEx.Visible = true;

                    this.pictureBox_BattEx.Icon = this.GetBatteryIcon(tsControl.BatteryInfo.BatteryEx, false);
                      this.pictureBox_BattEx.BringToFront();
                   break;

               default:
                    //ここには来ない
                    break;
                }
            }
        #endregion

        /// <summary>
        /// コントロールの操作を行う為の下記処理
        /// </summary>
        /// <param name="input"></param>
        /// <returns>なし</returns>
        private void LoadInvoke(funcDelegate input)
        {
            // When called off the UI thread, Control.Invoke runs the delegate on the form's thread
            // and waits for it to finish; on the UI thread the delegate runs directly.
            if (this.InvokeRequired)
            {
                funcDelegate d = new funcDelegate(input);
                Invoke(d);
            }
            else
            {
                input();
            }
        }

        /// <summary>
        /// Toggles the instrument's laser pointer between Off and On; any other state is left as it
        /// is.
        /// </summary>
        private void pictureBox_LaserPointer_Click(object sender, System.EventArgs e)
        {
            try
            {
                switch (tsControl.LaserPointer)
                {
                    case TSControl.HardwareSwitch.Off:
                        tsControl.LaserPointer = TSControl.HardwareSwitch.On;
                        break;
                    case TSControl.HardwareSwitch.On:
                        tsControl.LaserPointer = TSControl.HardwareSwitch.Off;
                        break;
                }
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        protected virtual void SetTitleIcon()
        {
        }

        /// <summary>
        /// Hides the icon when the title is empty; otherwise resizes the label to its text and
        /// places the icon just after it.
        /// </summary>
        protected void PictureBoxReLocation(BasePictureBox pictureBox, Label label_Title)
        {
            if (label_Title.Text == string.Empty)
            {
                pictureBox.Visible = false;
            }
            else
            {
                pictureBox.Location = PictureBoxReLocation(label_Title);
                pictureBox.Visible = true;
            }
        }

        private Point PictureBoxReLocation(Label label_Title)
        {
            // テキストboxのサイズを取得する
            Size size = MeasureString(label_Title);

            // Adds two extra pixels of width. For example, text measured as 80x16 on a label at
            // (10,5) makes the label 82x16 and puts the icon at (90,5), so the icon overlaps the
            // label's last 2 pixels.
            Size boxsize = new Size(size.Width + 2, size.Height);
            label_Title.Size = boxsize;
            Point point = label_Title.Location;

            // テキストboxのサイズ + テキストboxの左の座標
            return new Point(point.X + size.Width, label_Title.Location.Y);
        }

        private Size MeasureString(Control input)
        {
            // Measures with the form's Graphics using the control's own text and font, converts
            // the result to whole pixels, and disposes the Graphics before returning.
            Graphics graphics = CreateGraphics();
            Size size = graphics.MeasureString(input.Text, input.Font).ToSize();
            graphics.Dispose();
            return size;
        }
    }
}
