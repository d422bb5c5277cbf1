/*
 * Shared base for the autofocus calibration measurement pages. The first construction with data
 * loads the page texts from the XML section "MeasuretmentForm" into Resource; a static flag stops
 * later pages from reading it again. Each page runs the same cycle: the user nudges focus with +
 * or -, which enables MSR, then MSR starts a no-prism distance measurement.
 * tsControl_MsrDistChanged shows live and final values and, on Stopped with a stored distance,
 * calls the virtual OnGetAveDist so a subclass can accept or reject it. m_aveDist is the state
 * shared between these steps. Two timers run beside the cycle: one blinks the SD icon while
 * measuring, the other aborts measuring when focus reports near.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// Subclasses override OnGetAveDist and must call base.OnPageLoad so the measurement state is
    /// reset on each page.
    /// </summary>
    internal class BaseAFCalibrationMeasureForm : BaseAFCalibrationForm
    {
        /// <summary>平均測定距離</summary>
        private Distance m_aveDist;

        /// <summary>
        /// This constructor does not load the XML texts; only the data constructor does.
        /// </summary>
        public BaseAFCalibrationMeasureForm()
        {
            InitializeComponent();
            Init();
        }

        public BaseAFCalibrationMeasureForm(AFCalibrationData data)
            : base( data )
        {
            InitializeComponent();
            Init();

            // m_ReadFlag is static, so the strings are read once for all measurement pages. It is
            // set only after all four reads, so if one of them throws, the next construction tries
            // again.
            if ( !m_ReadFlag )
            {
                MyXMLDocumentRead_AFCalib reader;
                reader = new MyXMLDocumentRead_AFCalib("MeasuretmentForm");

                // Each callback receives nodes of its section and copies only the names it
                // recognises into Resource; others are ignored.
                reader.ReadData("Help", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(ReadHelp));
                reader.ReadData("Label", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(ReadLabel));
                reader.ReadData("Message", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(ReadMessage));
                reader.ReadData("Button", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(ReadButton));

                m_ReadFlag = true;
            }

            // Assigned after the XML read so these texts replace the designer defaults such as
            // "SD", "+" and "-".
            label_SD.Text = Resource.GetString( Resource.MessageIndex.Title_SD );
            ButtonOK.Text = Resource.GetString( Resource.MessageIndex.Btn_MeasureForm_StartMsr );
            button_Inc.Text = Resource.GetString( Resource.MessageIndex.Btn_MeasureForm_INC );
            button_Dec.Text = Resource.GetString( Resource.MessageIndex.Btn_MeasureForm_DEC );
        }

        /// <summary>初期化</summary>
        private void Init()
        {
            this.pictureBox_TitleSD.BackColor = BackColor;
            // Replaces the default MSR button image with the magnifier icon placed at the left.
            ButtonOK.Control.IconSub = null;
            ButtonOK.Control.Icon = AppResources.LoadIcon( IconType.TSIcon_Lupe ); 
            ButtonOK.Control.ImagePosition = ImagePosition.Left;
        }

        /// <summary>ページがロードしたときの処理</summary>
        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            // Done after base.OnPageLoad so the base page setup runs before automatic focus
            // calibration is disabled.
            tsControl.EnableFocusAutoCalibration( false );

            pictureBox_TitleSD.Icon = AppResources.LoadIcon( IconType.TSIcon_Flexible );
            pictureBox_TitleSD.Visible = true;
            label_DataSD.Text = "";

            // The +/- buttons start enabled, but MSR stays disabled until one of them is pressed,
            // so focus must be adjusted before the first measurement.
            button_Inc.Enabled = button_Dec.Enabled = true;

            ButtonOK.Text = Resource.GetString(Resource.MessageIndex.Btn_MeasureForm_StartMsr);
            ButtonOK.Enabled = false;
            // Clears any distance left from the previous page so a new measurement starts empty.
            m_aveDist = Distance.DataEmpty;

            // Polls focus status for as long as the form is visible; the tick handler stops it
            // when the form is hidden.
            timerFousStatus.Enabled = true;
        }

        #region - XML -
        //----------------------------------------------------------------------
        // XML
        //----------------------------------------------------------------------
        /// <summary>読み込みフラグ</summary>
        private static bool m_ReadFlag = false;
        /// <summary>XMLファイルを読み込む</summary>
        private void ReadHelp(XmlNode reader)
        {
            // Each handler matches exact element names; the node's inner text becomes the string
            // for that index.
            if ( reader.Name.Equals( "Help_FocusAndMsrP1" ) )
            {
                Resource.SetString( Resource.MessageIndex.Help_FocusAndMsrP1, reader );
            }
            else if ( reader.Name.Equals( "Help_FocusAndMsrP2" ) )
            {
                Resource.SetString( Resource.MessageIndex.Help_FocusAndMsrP2, reader );
            }
        }

        private void ReadLabel(XmlNode reader)
        {
            if ( reader.Name.Equals( "Title_SD" ) )
            {
                Resource.SetString( Resource.MessageIndex.Title_SD, reader );
            }
        }

        private void ReadMessage(XmlNode reader)
        {
            if ( reader.Name.Equals( "Mes_SightP1" ) )
            {
                Resource.SetString( Resource.MessageIndex.Mes_SightP1, reader );
            }
            else if ( reader.Name.Equals( "Mes_SightP2" ) )
            {
                Resource.SetString( Resource.MessageIndex.Mes_SightP2, reader );
            }
            else if ( reader.Name.Equals( "WarMes_DistMustBe2To4m" ) )
            {
                Resource.SetString( Resource.MessageIndex.WarMes_DistMustBe2To4m, reader );
            }
            else if ( reader.Name.Equals( "WarMes_DistMustBeOver100m" ) )
            {
                Resource.SetString( Resource.MessageIndex.WarMes_DistMustBeOver100m, reader );
            }
            else if ( reader.Name.Equals( "WarMes_CalibrationFailed" ) )
            {
                Resource.SetString( Resource.MessageIndex.WarMes_CalibrationFailed, reader );
            }
        }

        private void ReadButton(XmlNode reader)
        {
            if ( reader.Name.Equals( "INC" ) )
            {
                Resource.SetString( Resource.MessageIndex.Btn_MeasureForm_INC, reader );
            }
            else if ( reader.Name.Equals( "DEC" ) )
            {
                Resource.SetString( Resource.MessageIndex.Btn_MeasureForm_DEC, reader );
            }
            else if ( reader.Name.Equals( "StartMSR" ) )
            {
                Resource.SetString( Resource.MessageIndex.Btn_MeasureForm_StartMsr, reader );
            }
            else if ( reader.Name.Equals( "StopMSR" ) )
            {
                Resource.SetString( Resource.MessageIndex.Btn_MeasureForm_StopMsr, reader );
            }
        }
        #endregion

        /// <summary>
        /// Extends the base color change to the SD row and message label so they match the page
        /// background.
        /// </summary>
        protected override void SetBackColor(Color color)
        {
            base.SetBackColor( color );
            this.label_Message.BackColor = color;
            this.label_DataSD.BackColor = color;
            this.label_SD.BackColor = color;
            this.pictureBox_TitleSD.BackColor = color;
        }

        protected override void SetTitleIcon()
        {
            base.SetTitleIcon();
            PictureBoxReLocation( pictureBox_TitleSD, label_SD );
        }

        private void button_Inc_Click(object sender, EventArgs e)
        {
            try
            {
                // Focus nudges are ignored while a distance measurement is running.
                if ( tsControl.MeasureDistStatus.Measuring != TSControl.MeasuringType.MsrDistStatus )
                {
                    tsControl.FocusToRelCount( 1 );
                    // Pressing + or - is the only step that re-enables MSR after a page load, a
                    // focus-near abort or a rejected reading.
                    this.ButtonOK.Enabled = true;
                }
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        private void button_Dec_Click(object sender, EventArgs e)
        {
            try
            {
                if ( tsControl.MeasureDistStatus.Measuring != TSControl.MeasuringType.MsrDistStatus )
                {
                    tsControl.FocusToRelCount( -1 );
                    this.ButtonOK.Enabled = true;
                }
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        private void BaseAFCalibrationMeasureForm_ButtonMSR1Click(object sender, EventArgs e)
        {
            try
            {
                // This handler is wired to both ButtonOKClick and ButtonMSR1Click, so this check
                // makes the MSR1 route obey the disabled button too.
                if ( !ButtonOK.Enabled ) return;

                // The button toggles: while measuring it stops, otherwise it clears the display
                // and starts a new no-prism measurement.
                if ( tsControl.MeasureDistStatus.Measuring == TSControl.MeasuringType.MsrDistStatus )
                {
                    TSControl.MeasureStopDist();
                }
                else
                {
                    pictureBox_TitleSD.Icon = AppResources.LoadIcon( IconType.TSIcon_Flexible );
                    label_DataSD.Text = "";
                    TSControl.MeasureStartDist( TSControl.MsrMode.NoPrism, TSControl.MsrTarget.Direct, 3, false );
                }
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        private void tsControl_MsrDistChanged(object sender, ObveDex.Mobile.Communications.MsrDistEventArgs e)
        {
            try
            {
                // Events that arrive while this form is hidden are ignored.
                if ( !base.Visible ) return;

                switch( e.EventType )
                {
                    case MsrDistEventType.Start:
                        // Start clears the stored distance so the Measuring case shows live
                        // readings again.
                        this.m_aveDist = Distance.DataEmpty;
                        
                        this.ButtonOK.Text = Resource.GetString(Resource.MessageIndex.Btn_MeasureForm_StopMsr);
                        pictureBox_TitleSD.Visible = false;
                        timerMsrBlink.Enabled = true;

                        // The +/- buttons stay disabled from Start until Stopped brings no
                        // accepted distance.
                        button_Inc.Enabled = false;
                        button_Dec.Enabled = false;
                        break;

                    case MsrDistEventType.Stopped:
                        timerMsrBlink.Enabled = false;
                        pictureBox_TitleSD.Visible = true;
                        
                        // A distance is present only if Finished stored one; a stop without it
                        // skips the subclass check.
                        if ( this.m_aveDist.HasValue )
                        {
                            // The final reading is painted before the subclass handler runs, since
                            // the handler may show a message box or change pages.
                            this.label_DataSD.Refresh();
                            this.pictureBox_TitleSD.Refresh();
                            OnGetAveDist( ref this.m_aveDist );
                        }
                        // Checked again after OnGetAveDist because the subclass rejects a reading
                        // by clearing it. The page then returns to the adjust-and-measure state.
                        // An accepted reading leaves +/- and MSR disabled.
                        if ( !this.m_aveDist.HasValue )
                        {
                            this.button_Inc.Enabled = true;
                            this.button_Dec.Enabled = true;
                            this.ButtonOK.Text = Resource.GetString(Resource.MessageIndex.Btn_MeasureForm_StartMsr);
                        }
                        break;

                    case MsrDistEventType.Measuring:
                        // Live values are shown only until Finished stores the final distance.
                        if ( !this.m_aveDist.HasValue )
                        {
                            TSControl.TMeasureDistData data = tsControl.MeasureDistData;
                            this.label_DataSD.Text = data.SD.ToString( "M4" ) + " m";
                        }
                        break;

                    case MsrDistEventType.Finished:
                        timerMsrBlink.Enabled = false;
                        // MSR is disabled once a reading is final; it is enabled again only
                        // through +/- after a rejection.
                        ButtonOK.Enabled = false;

                        TSControl.TMeasureDistData line = tsControl.MeasureDistData;
                        // Kept for the Stopped case, which passes it to OnGetAveDist by reference.
                        this.m_aveDist = line.SD;
                        
                        this.label_DataSD.Text = line.SD.ToString( "M4" ) + " m";
                        pictureBox_TitleSD.Icon = AppResources.LoadIcon( IconType.TSIcon_Fixed );
                        pictureBox_TitleSD.Visible = true;
                        break;
                }
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }
        /// <summary>
        /// Called on Stopped with a distance. Leaving sd set accepts the reading; setting it to
        /// Distance.DataEmpty rejects it.
        /// </summary>
        protected virtual void OnGetAveDist(ref Distance sd) { }

        private void timerMsrBlink_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer stops itself when the page is hidden, so it does not keep toggling the
                // icon of a page that is gone.
                if ( !base.Visible )
                {
                    timerMsrBlink.Enabled = false;
                    return;
                }
                // With the 300 ms interval the icon toggles every 300 ms, giving one on-off blink
                // every 600 ms.
                pictureBox_TitleSD.Visible = !pictureBox_TitleSD.Visible;
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        /// <summary>フォーカスステータスの監視タイマー Tick event handler</summary>
        private void timerFousStatus_Tick(object sender, EventArgs e)
        {
            // Passed by reference to GetFocusStatus, so it is set to zeros before the call.
            TSControl.TFocusStatus status = new TSControl.TFocusStatus(0, 0);
            try
            {
                if( !base.Visible )
                {
                    // Once stopped here, the timer starts again only in the next OnPageLoad.
                    this.timerFousStatus.Enabled = false;
                }
                else
                {
                    tsControl.GetFocusStatus( ref status );
                    // When focus reports near, any running measurement is stopped and MSR is
                    // disabled until the user nudges focus again.
                    if ( status.nFocusStatus == TSControl.FocusStat.FOCUS_NEAR )
                    {
                        TSControl.MeasureStopDist();
                        ButtonOK.Enabled = false;
                    }
                }
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        #region - Designer -
        private System.ComponentModel.IContainer components = null;
        private ObveDex.Mobile.UIParts.BaseButton button_Dec;
        private ObveDex.Mobile.UIParts.BaseButton button_Inc;
        protected ObveDex.Mobile.UIParts.BasePictureBox pictureBox_TitleSD;
        protected System.Windows.Forms.Label label_DataSD;
        protected System.Windows.Forms.Label label_SD;
        protected System.Windows.Forms.Label label_Message;
        private System.Windows.Forms.Timer timerMsrBlink;
        private System.Windows.Forms.Timer timerFousStatus;

        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseAFCalibrationMeasureForm));
            this.button_Dec = new ObveDex.Mobile.UIParts.BaseButton();
            this.button_Inc = new ObveDex.Mobile.UIParts.BaseButton();
            this.pictureBox_TitleSD = new ObveDex.Mobile.UIParts.BasePictureBox();
            this.label_DataSD = new System.Windows.Forms.Label();
            this.label_SD = new System.Windows.Forms.Label();
            this.label_Message = new System.Windows.Forms.Label();
            this.timerMsrBlink = new System.Windows.Forms.Timer();
            this.timerFousStatus = new System.Windows.Forms.Timer();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsControl
            // 
            this.tsControl.MsrDistChanged += new ObveDex.Mobile.Communications.MsrDistEventHandler(this.tsControl_MsrDistChanged);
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
            this.panel_Top.Controls.Add(this.pictureBox_TitleSD);
            this.panel_Top.Controls.Add(this.button_Dec);
            this.panel_Top.Controls.Add(this.button_Inc);
            this.panel_Top.Controls.Add(this.label_DataSD);
            this.panel_Top.Controls.Add(this.label_SD);
            this.panel_Top.Controls.Add(this.label_Message);
            this.panel_Top.Controls.SetChildIndex(this.label_Message, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_SD, 0);
            this.panel_Top.Controls.SetChildIndex(this.label_DataSD, 0);
            this.panel_Top.Controls.SetChildIndex(this.button_Inc, 0);
            this.panel_Top.Controls.SetChildIndex(this.button_Dec, 0);
            this.panel_Top.Controls.SetChildIndex(this.pictureBox_TitleSD, 0);
            // 
            // button_Dec
            // 
            this.button_Dec.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
            this.button_Dec.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.button_Dec.Icon_Disable = null;
            this.button_Dec.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
            this.button_Dec.Location = new System.Drawing.Point(245, 96);
            this.button_Dec.Name = "button_Dec";
            this.button_Dec.Size = new System.Drawing.Size(49, 33);
            this.button_Dec.TabIndex = 112;
            this.button_Dec.Text = "-";
            this.button_Dec.Click += new System.EventHandler(this.button_Dec_Click);
            // 
            // button_Inc
            // 
            this.button_Inc.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
            this.button_Inc.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.button_Inc.Icon_Disable = null;
            this.button_Inc.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
            this.button_Inc.Location = new System.Drawing.Point(245, 59);
            this.button_Inc.Name = "button_Inc";
            this.button_Inc.Size = new System.Drawing.Size(49, 33);
            this.button_Inc.TabIndex = 111;
            this.button_Inc.Text = "+";
            this.button_Inc.Click += new System.EventHandler(this.button_Inc_Click);
            // 
            // pictureBox_TitleSD
            // 
            this.pictureBox_TitleSD.Icon = ((System.Drawing.Icon)(resources.GetObject("pictureBox_TitleSD.Icon")));
            this.pictureBox_TitleSD.Location = new System.Drawing.Point(81, 24);
            this.pictureBox_TitleSD.Name = "pictureBox_TitleSD";
            this.pictureBox_TitleSD.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_TitleSD.TabIndex = 110;
            // 
            // label_DataSD
            // 
            this.label_DataSD.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            this.label_DataSD.Location = new System.Drawing.Point(106, 20);
            this.label_DataSD.Name = "label_DataSD";
            this.label_DataSD.Size = new System.Drawing.Size(165, 30);
            this.label_DataSD.Text = "9999.9999 m";
            this.label_DataSD.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_SD
            // 
            this.label_SD.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.label_SD.Location = new System.Drawing.Point(5, 24);
            this.label_SD.Name = "label_SD";
            this.label_SD.Size = new System.Drawing.Size(76, 26);
            this.label_SD.Text = "SD";
            // 
            // label_Message
            // 
            this.label_Message.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_Message.Location = new System.Drawing.Point(0, 0);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(237, 20);
            this.label_Message.Text = "label_Message";
            // 
            // timerMsrBlink
            // 
            this.timerMsrBlink.Interval = 300;
            this.timerMsrBlink.Tick += new System.EventHandler(this.timerMsrBlink_Tick);
            // 
            // timerFousStatus
            // 
            this.timerFousStatus.Tick += new System.EventHandler(this.timerFousStatus_Tick);
            // 
            // BaseAFCalibrationMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.MSR;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Name = "BaseAFCalibrationMeasureForm";
            this.ButtonOKClick += new System.EventHandler(this.BaseAFCalibrationMeasureForm_ButtonMSR1Click);
            this.ButtonMSR1Click += new System.EventHandler(this.BaseAFCalibrationMeasureForm_ButtonMSR1Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
