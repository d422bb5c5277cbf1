/*
 * Collects the length, horizontal angle and (in 3D view) height for an angle-distance stakeout,
 * then computes the stakeout point and moves straight on to a measurement page. Next checks the
 * length, fills an empty angle from the total station, stores all three values in the shared
 * AngleDistData, saves each combo's stack and calls CalcStakeoutPoints before handing off to the
 * stakeout page. That page is created once and reused. The HA-init buttons zero the instrument's
 * horizontal angle and replace the station with one at the origin. m_SetupFlag, switched by
 * ChangeButtonCaption, decides whether the cancel button goes to the result page or closes
 * everything.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 角度距離データ設定フォーム
	/// </summary>
	internal sealed class AngleDistInitialForm : BaseFormNextPrevPicture
	{
		#region メンバー変数
		/// <summary>
		/// The page form passes this instance in, and the stakeout form is built with it, so all of
		/// them share one data object.
		/// </summary>
		private AngleDistData m_Data;				// 角度距離用データ
		/// <summary>
		/// Null until the first move to the stakeout page; after that the same form is reused.
		/// </summary>
		internal StakeoutMeasureForm m_StakeoutForm;// 観測結果フォーム
		/// <summary>
		/// False at start and after MoveToTheResultPage, true after ChangeButtonCaption(true);
		/// Event_ButtonPrev_Click branches on it.
		/// </summary>
		private bool m_SetupFlag;					// 現在、基本設定画面にいるか否かのフラグ
		/// <summary>
		/// Its H0Direction decides whether angles in the combo are shown relative to the backsight.
		/// </summary>
		private AnglePrmIO m_AnglePrmIO = new AnglePrmIO(); // 角度パラメータデータ用ファンクションクラス
        private System.ComponentModel.IContainer components;
        private ComboBoxDistance comboBox_Height;
        private ComboBoxDistance comboBox_Length;
        private ComboBoxAngle comboBox_Angle;
        private Label label_Height;
        private Label label_Length;
        private Label label_Angle;
        private HAControl haControl;
        private TSControl tsControl;
        private BaseButton button_HAInit;
		#endregion

		#region コンストラクタ
		private AngleDistInitialForm()
		{
			InitializeComponent();
			// 角度距離用データ
			m_Data = new AngleDistData();
			SetBitmapAndMsg();
		}
		/// <summary>
		/// Uses the caller's data rather than a new object; any exception is shown and not
		/// rethrown, so construction does not throw.
		/// </summary>
		public AngleDistInitialForm(
			AngleDistData data)
		{
			try
			{
				this.m_Data = data;
				InitializeComponent();
				SetButtonInstance();
				// Must run before CheckH0Direction is used, since that reads H0Direction from
				// these parameters.
				m_AnglePrmIO.Read();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion
		#region イベントメソッド
		/// <summary>
		/// Nextキー押下時のイベント
		/// </summary>
		void Event_ButtonNext_Click(object sender, EventArgs e)
		{
			try
			{
                // 距離の入力コントロールの妥当性確認を行う。
                // 妥当性エラー
                if (!CheckInputData(comboBox_Length.Data)) return;
                // 手動入力がない場合、TSから水平角を取得
                if(comboBox_Angle.Data == Angle.DataEmpty)
                {
                    // If no connection can be made, Next stops without storing any values or
                    // stacks.
                    if (!CommPortTool.AutoConnect(tsControl)) return;
                    // トータルステーションから水平角を取得する。
                    Angle angle = tsControl.GetHAngle();
                    // 取得後はなるべく早く更新を止めるようにする
                    tsControl.AngleUpdateEnabled = false;
                    // Example: backsight 30°, instrument reads 100°; the combo then shows 70°
                    // after Normalization.
                    if (CheckH0Direction())
                    {
                        // 既知点を向けたときの水平角がバックサイトになるようにする
                        angle = (angle - m_Data.Station.BackSightAngle).Normalization();
                    }
                    // コンボボックスへセット
                    comboBox_Angle.Data = angle;
                }
				// 角度距離用データに値をセットし
				// 画面転送用に値をコピーする
				m_Data.Length = comboBox_Length.Data;
				// In backsight mode the combo holds angles relative to the backsight, so they are
				// shifted back; continuing the example, 70° + 30° gives HA 100°, and a typed 70°
				// also becomes 100°.
				m_Data.HA = comboBox_Angle.Data;
                if (CheckH0Direction())
                {
                    // 既知点を向けたときの水平角はHA0方向で計測してしていますので、
                    // 本来の方向へ調整します。
                    m_Data.HA = (m_Data.HA + m_Data.Station.BackSightAngle).Normalization();
                }
				// Height is copied even while its controls are hidden outside 3D view.
				m_Data.Height = comboBox_Height.Data;

                // スタックの保存
                comboBox_Length.WriteStack();
                // Stacks are saved only after the length check and any instrument read succeed, so
                // an aborted Next leaves them unchanged.
                comboBox_Angle.WriteStack();
                comboBox_Height.WriteStack();

				// 計算
				m_Data.CalcStakeoutPoints();

                // 連続してStakeoutへ移動する
                Event_ButtonStakeout_Click(sender, e);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

        /// <summary>
        /// データのかくにん(Lengthのみ)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool CheckInputData(
            Distance data)
        {
            // 長さが0なら終了
            if (comboBox_Length.Data == 0.0d)
            {
                // A zero length is rejected with a warning, and focus returns to the length box so
                // it can be corrected.
                MesBox.Show(Resources.MsgWarningLengthZero,
                    MessageBoxIcon.Warning);
                comboBox_Length.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// HA0の方向を確認
        /// </summary>
        /// <returns></returns>
        private bool CheckH0Direction()
        {
            // True only for AngleH0Direction.BackSight; any other setting leaves angles unshifted.
            if (m_AnglePrmIO.H0Direction == AngleH0Direction.BackSight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 観測結果ページへ移動
        /// </summary>
        private void MoveToTheResultPage()
		{
			// Disposedイベント走行でNextを設定させる
			m_Data.AngleDistInitialForm = this;
			// セットアップボタンをTerminateボタンに変更
			ChangeButtonCaption(false);
			// Runs after the back-reference and the switch to Measure/Terminate buttons are in
			// place.
			CloseOK();
		}

        /// <summary>
        /// 杭打ち座標をセットアップして杭打ちへ移動する
        /// </summary>
		void Event_ButtonStakeout_Click(object sender, EventArgs e)
		{
			try
			{
				// 杭打ちのターゲットをファンクションアイコン上でセットせずに、データで
				// 強制セットする
				m_Data.TargetCoordinate = m_Data.StakeoutInfo.StakeoutCoordinate;

				// 表示杭打ちへ移動
				MoveToThe_StakeOutPage();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		private void MoveToThe_StakeOutPage()
		{
			// The stakeout form is built once and added to the page set; later moves reuse it.
			if (this.m_StakeoutForm == null)
			{
				AngleDistStakeoutMeasureForm f = new AngleDistStakeoutMeasureForm(
					m_Data);
				// ユーザー設定された項目
				f.Text = this.Text;
				f.MenuItemEndVisible = true;
				f.EndMessage = Resources.QueMes_EndStakeout;

				base.Add(f);
				this.m_StakeoutForm = f;
			}
			// Refreshed on every move, so a changed station or target, for example after an HA
			// zero set, reaches the reused form.
			m_StakeoutForm.CheckDimention = true;
			m_StakeoutForm.Station = m_Data.Station;
			m_StakeoutForm.TurnToCoord = m_Data.TargetCoordinate.Coordinate;
			// 移動
			MoveToThePage(m_StakeoutForm);
		}

        /// <summary>
        /// HAコントロールから0°へセットする
        /// </summary>
		void Event_ButtonHAInit_Click(object sender, EventArgs e)
		{
			try
			{
                // HA0Set runs when no station is set up or when the user confirms.
                if (MesBox_HA0Set()) { HA0Set(); }
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

        /// <summary>
        /// HA0Setメッセージボックスを表示
        /// </summary>
        /// <returns></returns>
        private bool MesBox_HA0Set()
        {
            // 設置されている場合:メッセージボックスを表示
            if (m_Data.Station.SetupDone)
            {
                // Asks only when a station is set up, since a successful zero set clears that
                // setup.
                if (DialogResult.Yes == MesBox.Show(Resources.MsgClearCoordByZeroSet,
                    MessageBoxIcon.Question))
                {
                    return true;
                }
                else return false;
            }
            else return true;
        }

        /// <summary>
        /// ０度設置
        /// </summary>
        private void HA0Set()
        {
            // 0Set成功なら
            if (this.haControl.SetHA0())
            {
                // 設置情報クリア
                m_Data.Station.ClearSetup();
                // Reached only after a successful SetHA0: the setup is replaced by a station at
                // (0,0,0) with zero backsight and instrument height, registered locally, then
                // copied into the shared station.
                Station station = new Station();
                station.SetBackSightAngle(0.0d);
                station.SetInstrumentCoordinate(new Coordinate(0.0d, 0.0d, 0.0d));
                station.SetInstrumentHeight(0.0d);
                // 局データを登録
                StationControl.AddToDBLocalStation(
                    this.m_Data.DataCenter, station);

                m_Data.Station.Copy(station);

            }
            // Runs whether or not the zero set succeeded.
            VisibleHeight();
        }

        /// <summary>
        /// 「基本設定」キー押下時のイベント
        /// </summary>
        void Event_ButtonPrev_Click(object sender, EventArgs e)
		{
			try
			{
				// True means the buttons read Next/Prev, so cancel goes to the result page instead
				// of closing.
				if (m_SetupFlag)
				{
					// [T]セットアップ
					MoveToTheResultPage();
				}
				else
				{
					// 一時保存しているアプリケーションデータ（ＴＳの測定データなど）をクリア
					CloseAll(false);
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region オーバーライドメソッド
		protected override void OnPageLoad()
		{
			try
			{
				base.OnPageLoad ();

                // スタックされている値を読みだす
                this.comboBox_Length.ReadStack(StakeoutAngleDist.StackLength, (Distance)2.0d);
                // Defaults when nothing is stacked: length 2.0, angle 0, height 0; the keys come
                // from StakeoutAngleDist.
                this.comboBox_Angle.ReadStack(StakeoutAngleDist.StackAngle, (Angle)0.0d);
                this.comboBox_Height.ReadStack(StakeoutAngleDist.StackHeight, (Distance)0.0d);

				SetBitmapAndMsg();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

        /// <summary>
        /// 文言と画像を設定する
        /// </summary>
        private void SetBitmapAndMsg()
        {
            textBox_Mes.Text = Resources.MsgAngleDistSetParam;
            textBox_Mes.SelectionStart = 0;
            pictureBox_Mes.Image = AppResources.LoadBitMap(BitMapType.MSR_HandS);
            pictureBox_Mes.Invalidate();
        }

		protected override void OnActivated()
		{
			try
			{
				base.OnActivated ();

                // Height fields follow IsView3D each time the page is activated.
                VisibleHeight();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

        private void VisibleHeight()
        {
            // IsView3Dで表示内容を変更
            bool visible = this.m_Data.IsView3D;

            this.label_Height.Visible = visible;
            this.comboBox_Height.Visible = visible;
        }

		protected override void OnMenuItemEndClick(
			object sender,
			EventArgs e)
		{
			try
			{
				// 終了確認
				DialogResult l_Result = MesBox.Show(
					Resources.QueMes_EndStakeout,
					MessageBoxIcon.Question);

				// アプリケーション終了
				if (DialogResult.Yes==l_Result)
				{
					// Closes with true here, unlike the cancel button's false, and only after the
					// user confirms.
					CloseAll(true);
				}
			}
			catch (Exception  ex)
			{
				ExceptionMessage.Show (ex); 
			}
		}

		public void ChangeButtonCaption()
		{
			// Public entry that sets the buttons back to Next/Prev and sets m_SetupFlag.
			ChangeButtonCaption(true);
		}
		private void ChangeButtonCaption(
			bool mode)
		{
			// false: OK becomes Measure and cancel Terminate; true: Next and Prev.
			if (mode == false) // Next
			{
                base.ButtonOKType = ButtonOKType.Measure;
                base.ButtonCancelType = ButtonCancelType.Terminate;
			}
			else // Setup
			{
				base.ButtonOKType = ButtonOKType.Next;
				base.ButtonCancelType = ButtonCancelType.Prev;
			}
			this.m_SetupFlag = mode;
		}
		#endregion

		#region GUIコンポーネント
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The angle combo allows an empty value (Null = true), which Next treats as a request to
		/// read the angle from the instrument; length is limited to 0..9999.99 and height to
		/// ±999.99.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AngleDistInitialForm));
            this.comboBox_Height = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.comboBox_Length = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.comboBox_Angle = new ObveDex.Mobile.UIParts.ComboBoxAngle(this.components);
            this.label_Height = new System.Windows.Forms.Label();
            this.label_Length = new System.Windows.Forms.Label();
            this.label_Angle = new System.Windows.Forms.Label();
            this.haControl = new HAControl(this.components);
            this.tsControl = new ObveDex.Mobile.Communications.TSControl(this.components);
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
            this.button_Second.Click += new System.EventHandler(this.button_HAInit_Click);
            // 
            // button_Third
            // 
            resources.ApplyResources(this.button_Third, "button_Third");
            // 
            // button_Fourth
            // 
            resources.ApplyResources(this.button_Fourth, "button_Fourth");
            this.button_Fourth.Click += new System.EventHandler(this.button_HAInit_Click);
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.comboBox_Height);
            this.panel_Top.Controls.Add(this.comboBox_Length);
            this.panel_Top.Controls.Add(this.comboBox_Angle);
            this.panel_Top.Controls.Add(this.label_Height);
            this.panel_Top.Controls.Add(this.label_Length);
            this.panel_Top.Controls.Add(this.label_Angle);
            // 
            // comboBox_Height
            // 
            this.comboBox_Height.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Height.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Height.JobDepend = true;
            resources.ApplyResources(this.comboBox_Height, "comboBox_Height");
            this.comboBox_Height.Max = 999.99D;
            this.comboBox_Height.Min = -999.99D;
            this.comboBox_Height.Name = "comboBox_Height";
            this.comboBox_Height.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Default;
            // 
            // comboBox_Length
            // 
            this.comboBox_Length.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Length.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Length.JobDepend = true;
            resources.ApplyResources(this.comboBox_Length, "comboBox_Length");
            this.comboBox_Length.Max = 9999.99D;
            this.comboBox_Length.Min = 0D;
            this.comboBox_Length.Name = "comboBox_Length";
            this.comboBox_Length.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Default;
            // 
            // comboBox_Angle
            // 
            this.comboBox_Angle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Angle.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Angle.JobDepend = true;
            resources.ApplyResources(this.comboBox_Angle, "comboBox_Angle");
            this.comboBox_Angle.Name = "comboBox_Angle";
            this.comboBox_Angle.Null = true;
            // 
            // label_Height
            // 
            resources.ApplyResources(this.label_Height, "label_Height");
            this.label_Height.Name = "label_Height";
            // 
            // label_Length
            // 
            resources.ApplyResources(this.label_Length, "label_Length");
            this.label_Length.Name = "label_Length";
            // 
            // label_Angle
            // 
            resources.ApplyResources(this.label_Angle, "label_Angle");
            this.label_Angle.Name = "label_Angle";
            // 
            // tsControl
            // 
            this.tsControl.SynchronizationObject = this;
            // 
            // AngleDistInitialForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Terminate;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Setup;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "so_anglDist";
            this.MenuItemEndVisible = true;
            this.Name = "AngleDistInitialForm";
            this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
            this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        private void SetButtonInstance()
        {
            // Must run after InitializeComponent; both button_Second and button_Fourth are wired
            // to the HA-init handler there.
            this.button_HAInit = this.button_Fourth;
        }
		#endregion

		#region [Event Handler]
        /// <summary>
        /// Designer-wired events forward to the Event_ methods, which hold the exception handling.
        /// </summary>
        private void button_Next_Click(object sender, EventArgs e) { Event_ButtonNext_Click(sender, e); }
        private void button_Prev_Click(object sender, EventArgs e) { Event_ButtonPrev_Click(sender, e); }
        private void button_HAInit_Click(object sender, EventArgs e) { Event_ButtonHAInit_Click(sender, e); }
		#endregion
	}
}
