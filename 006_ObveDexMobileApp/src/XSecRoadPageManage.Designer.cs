using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    partial class XSecRoadPageManage
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
             System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecRoadPageManage));

            this.SuspendLayout();
            // 
            // XSecRoadPageManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
           
            resources.ApplyResources(this, "$this");

            this.Name = "XSecRoadPageManage";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// 今現在開かれているform。
        /// </summary>
        XSecRoadInitialForm m_RoadInitialForm;

        XSecRoadData m_Data;

        public XSecRoadPageManage()
        {
            InitializeComponent();
        }

        public XSecRoadPageManage(XSecRoadData data)
        {
            InitializeComponent();

            this.m_Data = data;

            this.Init();
        }

        private void Init()
        {
            if (null == this.m_RoadInitialForm)
            {
                this.m_RoadInitialForm = new XSecRoadInitialForm(m_Data);
                this.Add(this.m_RoadInitialForm);
            }
            this.MoveToTheStartPage(BaseFormPageManage.DoShowOrHide.Default);
        }
    }
}
