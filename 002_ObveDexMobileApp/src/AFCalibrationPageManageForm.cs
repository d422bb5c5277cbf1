/*
 * Runs the auto-focus calibration page set. The constructor applies the designer defaults, lets
 * the shared "Menu" resources replace the exit-menu text, then has an AFCalibrationData instance
 * switch straight to the measurement page. The hardware status bar window is fetched once and
 * re-positioned against this form whenever the form moves.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.UIParts;
using System.Xml;

namespace ObveDex.Mobile.App
{
	internal sealed class AFCalibrationPageManageForm : BaseFormPageManage
	{
        #region フィールド変数

        private HardStatusBarForm m_HardStatusBarForm = null;

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        private AFCalibrationData m_Data = new AFCalibrationData();

        public AFCalibrationPageManageForm()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

            // 終了メニューを動的に設定します。
            MyXMLDocumentRead_AFCalib xmlRead = new MyXMLDocumentRead_AFCalib("CommonResources", false);
            // Runs after InitializeComponent, so a MenuItemEndString node in the resources
            // overrides the designer's English default text; without such a node the default
            // stays.
            xmlRead.ReadData("Menu", new BaseMyXMLDocumentRead.XMLReadCallBackFunc(ReadMenu));

            // 明示的に測定画面へ移行する。
            m_Data.MoveToTheP1MsrPage(this, true);
		}

		#region 読込

		/// <summary>
		/// メニューファイルの読込み用コールバック関数
		/// </summary>
		/// <param name="reader"></param>
		private void ReadMenu(XmlNode reader)
		{
			if (reader.Name.Equals("MenuItemEndString"))
			{
				// 終了メニューの文字列を設定する
				MenuItemEndString = reader.InnerText;
			}
		}

        #endregion

        #region ステータスバー

        /// <summary>
        /// Only the first call fetches, shows and positions the shared status bar; later calls keep
        /// the reference already held.
        /// </summary>
        private void CreateStatusBar()
        {
            // 初参照ならば、ステータスバーを取得します。
            if (m_HardStatusBarForm == null)
            {
                m_HardStatusBarForm = BaseHardStatusBarForm.GetInstance();
                m_HardStatusBarForm.Show();
                m_HardStatusBarForm.SetLocation(this);
            }
        }

        private void form_Move(object sender, EventArgs e)
        {
            try
            {
                // Keeps the status bar aligned with this form after each move; any error is
                // reported through the message dialog rather than thrown.
                m_HardStatusBarForm.SetLocation(this);
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }
        #endregion
        #region リソースの破棄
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFCalibrationPageManageForm));
            this.SuspendLayout();
            //
            // CalibrationPageManageForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "Init_af";
            this.MenuItemEndString = "Exit the AF calibration program.";
            this.MenuItemEndVisible = true;
            this.Name = "CalibrationPageManageForm";
            this.ResumeLayout(false);
        }

		#endregion
    }
}
