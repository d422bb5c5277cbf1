/*
 * Page manager that hosts the offset stakeout flow. Its constructor adds OffsetInitialForm, the
 * only page added here, and shows it as the start page. Later pages are added by the pages
 * themselves.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.DataOperation;

namespace ObveDex.Mobile.App
{
    internal sealed class OffsetPageForm : BaseFormPageManage
    {
		private OffsetData m_Data;
		private OffsetInitialForm m_Offset;
		private System.ComponentModel.IContainer components = null;
		
		private OffsetPageForm()
		{
			InitializeComponent();
		}
		
		public OffsetPageForm(OffsetData data)
		{
            try
            {
                // The wait cursor is reset in both catch and finally, so it returns to default
                // whether or not Init throws.
                Cursor.Current = Cursors.WaitCursor;

                m_Data = data;
                
                InitializeComponent();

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
		
		private void Init()
		{
            // The initial page is created and added only if m_Offset is still null.
            if (null == m_Offset)
			{
				m_Offset = new OffsetInitialForm(m_Data);
				Add(m_Offset);
			}
            // Index 0 is OffsetInitialForm, the single page added above.
            MoveToTheStartPage(0);
		}

        /// Clean up any resources being used.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetPageForm));
            this.SuspendLayout();
            // 
            // OffsetPageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Name = "OffsetPageForm";
            this.ResumeLayout(false);
        }
    }
}
