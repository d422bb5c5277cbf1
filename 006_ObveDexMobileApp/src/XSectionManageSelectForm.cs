/*
 * Lets the user pick a cross-section or create a new one, then decides whether the survey
 * continues. New calls CreateNewXSection and, when it succeeds, takes the same path as OK. OK
 * validates input, stores the chosen point set in m_Data and, when m_Data.Continue is set, checks
 * whether the selected section already has stored points. If it has, the user is asked whether to
 * go on, and a refusal clears Continue. The form closes with OK in every branch. Cancel and the
 * End menu ask through m_Data.XSectionPageFrom and close all pages when confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 断面管理画面
	/// </summary>
	public sealed class XSectionManageSelectForm : BaseXSecManageSelectForm
	{
		/// <summary>
		/// Holds the survey state this form reads and writes, including XMeasurePnts, Continue and
		/// XSectionPageFrom; only the second constructor sets it.
		/// </summary>
		XSecData m_Data;

		public XSectionManageSelectForm()
		{
			InitializeComponent();
		}

		#region 生成処理
		internal XSectionManageSelectForm( DataCenter dc, XSecData data ) : base( dc )
		{
			InitializeComponent();
			m_Data = data;
		}
		#endregion

		#region イベントハンドラ
		/// <summary>
		/// 新規ボタンを押した時の処理
		/// </summary>
		private void Event_ButtonNew_Click( object sender, EventArgs e )
		{
			try
			{
				// A false result leaves the form open with nothing stored in m_Data.
				if ( CreateNewXSection() )
				{
					form_ButtonOK_Click( sender, e );
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 ); 
			}
		}

		/// <summary>
		/// 次断面ボタンを押した時の処理
		/// </summary>
		private void Event_ButtonOK_Click( object sender, EventArgs e )
		{
			try
			{
				if ( CheckInputData() )
				{
					// Stored before the continuation check, so the selection is kept whichever
					// branch closes the form.
					m_Data.XMeasurePnts = XMeasurePnts;
					// 次断面チェック
					if ( m_Data.Continue )
					{
						if ( CheckNextXSection( ListPnts, listView, m_Data.XMeasureControl ) )
						{
							CloseOK();
						}
						else
						{
							// Reached only when the selected section already has stored points;
							// answering anything but Yes clears Continue, and the form still
							// closes with OK.
							if ( MesBox.Show( Resources.QueMes_ContinueHeight,
								MessageBoxIcon.Question ) != DialogResult.Yes )
							{
								m_Data.Continue = false;
							}
							CloseOK();
						}
					}
					else
					{
						CloseOK();
					}
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// Returns true when nothing is selected or the selection has no stored points, so the form
		/// can close without asking.
		/// </summary>
		private static bool CheckNextXSection(
			List<XMeasurePnts> listPnts, BaseListView listView, XMeasureControl xMeasureControl )
		{
			XMeasurePnts pnts = GetCurrentXMeasurePnts( listPnts, listView );
			// No selection counts as passing the check, the same as a section that has no stored
			// points.
			return pnts == null || !SearchDbByParentID( pnts, xMeasureControl );
		}

		private static XMeasurePnts GetCurrentXMeasurePnts(
			List<XMeasurePnts> listPnts, BaseListView listView )
		{
			int selectedIndex = listView.GetSelectedIndex();
			// The index must fit both the list view and listPnts, e.g. index 3 with three entries
			// in listPnts gives null rather than an out-of-range read.
			if ( 0 <= selectedIndex &&
				selectedIndex < listView.Items.Count &&
				listPnts != null &&
				0 <= selectedIndex &&
				selectedIndex < listPnts.Count )
			{
				return listPnts[ selectedIndex ];
			}
			return null;
		}

		/// <summary>
		/// True only when the query returns a non-empty list; a null argument or a null result
		/// counts as no stored points.
		/// </summary>
		private static bool SearchDbByParentID(
			XMeasurePnts pnts, XMeasureControl xMeasureControl )
		{
			if ( pnts == null || xMeasureControl == null )
				return false;
			List<XMeasurePnt> pntList = xMeasureControl.SearchDbByParentID(
				pnts.XMeasurePntsID, null );
			if ( pntList == null )
				return false;
			if ( pntList.Count == 0 )
				return false;
			return true;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		private void Event_ButtonCancel_Click( object sender, EventArgs e )
		{
			try
			{
				if ( m_Data.XSectionPageFrom.AskEndSurvey( Resources.Mes_EndSurvey ))
				{
					// 終了
					CloseAll( true );
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// 終了メニューの選択時の処理
		/// </summary>
		protected override void OnMenuItemEndClick( Object sender, EventArgs e )
		{
			try
			{
				if ( m_Data.XSectionPageFrom.AskEndSurvey( Resources.Mes_EndSurvey ))
				{
					// 終了
					CloseAll( true );
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		#endregion

		#region 該当フォーム
		/// <summary>
		/// 該当フォーム
		/// </summary>
		private void button_New_Click(object sender, EventArgs e)
		{
			Event_ButtonNew_Click( sender, e );
		}

		/// <summary>
		/// 該当フォーム
		/// </summary>
		private void form_ButtonOK_Click(object sender, EventArgs e)
		{
			Event_ButtonOK_Click( sender, e );		
		}

		/// <summary>
		/// 該当フォーム
		/// </summary>
		private void form_ButtonCancel_Click(object sender, EventArgs e)
		{
			Event_ButtonCancel_Click( sender, e );		
		}
		#endregion

		#region フォームデザイナ
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Font = new Font( "Tahoma", 11F, FontStyle.Regular );
			// 
			// listView_Detail
			// 
			this.listView_Detail.Font = new Font( "Tahoma", 10F, FontStyle.Regular );
			// 
			// button_First
			// 
			this.button_First.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			this.button_First.Text = "新規";
			this.button_First.Visible = true;
			this.button_First.Click += new EventHandler( this.button_New_Click );
			// 
			// button_Second
			// 
			this.button_Second.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			// 
			// button_Third
			// 
			this.button_Third.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			// 
			// button_Fourth
			// 
			this.button_Fourth.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			// 
			// XSectionManageSelectForm
			// 
			this.AutoScaleDimensions = new SizeF( 96F, 96F );
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size( 318, 215 );
			this.MenuItemEndVisible = true;
			this.Name = "XSectionManageSelectForm";
			this.ButtonCancelClick += new EventHandler( this.form_ButtonCancel_Click );
			this.ButtonOKClick += new EventHandler( this.form_ButtonOK_Click );
			this.panel_Top.ResumeLayout( false );
			this.panel_Button.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
