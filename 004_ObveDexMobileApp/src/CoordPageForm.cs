/*
 * Hosts the coordinate stakeout pages and opens at start page 0. When mode is false it holds a
 * single CoordStakeoutForm; when mode is true it holds the list initial and list select forms. All
 * of these forms share one StakeoutCoordData.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// CoordPageForm の概要の説明です。
	/// </summary>
	internal sealed class CoordPageForm : BaseFormPageManage
	{
		private System.ComponentModel.IContainer components;
		private StakeoutCoordData m_data;
		private CoordStakeoutForm m_CoordForm;
		private CoordListInitialForm m_ListInitForm;
		private CoordListSelectForm m_ListSelectForm;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordPageForm));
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
			// CoordPageForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_coord";
			this.Name = "CoordPageForm";
			this.ResumeLayout(false);
		}

		private CoordPageForm()
		{
			//この呼び出しは Windows フォーム デザイナで必要です。
			InitializeComponent();

		}

		public CoordPageForm(StakeoutCoordData data, bool mode)
		{
			try
			{
				// The wait cursor is reset in both catch and finally, and a failure during setup
				// is shown to the user rather than thrown.
				Cursor.Current = Cursors.WaitCursor;

				m_data = data;

				//この呼び出しは Windows フォーム デザイナで必要です。
				InitializeComponent();

				Init(mode);
			}
			catch (Exception e)
			{
				Cursor.Current = Cursors.Default;
				ExceptionMessage.Show(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		void Init(bool mode)
		{
			//座標
			if (!mode)
			{
				// Each form is created only while its field is null, so a repeated Init adds no
				// duplicate pages.
				if (m_CoordForm == null)
				{
					m_CoordForm = new CoordStakeoutForm(m_data);
					Add(m_CoordForm);
				}
			}
			//座標リスト選択・初期化設定
			else
			{
				if (m_ListInitForm == null)
				{
					m_ListInitForm = new CoordListInitialForm(m_data);
					Add(m_ListInitForm);
					// Putting the forms on m_data lets CoordListInitialForm reach the select page
					// through the shared data.
					m_data.CoordListInitialSettingForm = m_ListInitForm;
				}
				if (m_ListSelectForm == null)
				{
					m_ListSelectForm = new CoordListSelectForm(m_data);
					Add(m_ListSelectForm);
					m_data.CoordListSelectForm = m_ListSelectForm;
				}
			}

			MoveToTheStartPage(0);
		}
	}
}
