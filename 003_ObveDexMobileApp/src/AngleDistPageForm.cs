/*
 * Hosts the angle-distance pages. The constructor stores the shared AngleDistData, lays out the
 * form and, in Init, adds one AngleDistInitialForm and moves to page 0. The result of that move is
 * kept in m_SettingStatus, which the caller checks before showing the dialog.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// 角度距離計測のフォーム
    /// 全てのフォームの親
    /// </summary>
    internal sealed class AngleDistPageForm : BaseFormPageManage
    {
        #region コンポーネント

        /// <summary>
        /// 画面を閉じるときに必要
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AngleDistPageForm));
            this.SuspendLayout();
            // 
            // panel_Top
            // 
            resources.ApplyResources(this.panel_Top, "panel_Top");
            // 
            // panel_Bottom
            // 
            resources.ApplyResources(this.panel_Bottom, "panel_Bottom");
            // 
            // AngleDistPageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "so_anglDist";
            this.Name = "AngleDistPageForm";
            this.ResumeLayout(false);

        }
        #endregion
        #region メンバー変数域
        // (コンストラクタで設定されるまで)設定中止、設定中断のフラグ
        public bool m_SettingStatus = true;
        private AngleDistData m_Data;	// 角度距離用データ
        private AngleDistInitialForm m_Initial;	// 角度距離用データ設定フォーム
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Only lays out the form; it has no data and no pages.
        /// </summary>
        private AngleDistPageForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }
        public AngleDistPageForm(
            AngleDistData data)
        {
            try
            {
                // The wait cursor is restored in finally even if Init throws; the exception is
                // shown and not rethrown, and m_SettingStatus then keeps its initial true.
                Cursor.Current = Cursors.WaitCursor;
                this.m_Data = data;
                InitializeComponent();

                // ページの生成...
                Init();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region イベントメソッド
        private void Init()
        {
            // Guarded so that repeated Init calls add the initial form only once.
            if (this.m_Initial == null)
            {
                m_Initial = new AngleDistInitialForm(m_Data);
                this.Add(m_Initial);
            }

            // 最初から始まる
            bool result = this.MoveToTheStartPage(0);

            // 設置状態を保存
            m_SettingStatus = result;
        }
		#endregion

    }
}
