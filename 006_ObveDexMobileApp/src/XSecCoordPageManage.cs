/*
 * Hosts the cross-section coordinate results screen as a page manager. The data constructor stores
 * the XSecCoordData, then Init wraps it in one XSecCoordResultsForm, adds that form as the top
 * page and shows start page 0. The parameterless constructor only builds the designer layout: it
 * leaves m_Data null and adds no page.
 */
using System.Windows.Forms;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	///  [計測-座標観測-基準横断] 座標観測結果ページ管理
	/// </summary>
	/// <remarks>
	/// </remarks>
	sealed class XSecCoordPageManage : BaseFormPageManage
	{
		/// <summary>
		/// Data passed to the results form; stays null when the parameterless constructor is used.
		/// </summary>
		XSecCoordData m_Data;
		XSecCoordResultsForm m_ResultsForm = null;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XSecCoordPageManage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">データシート</param>
		public XSecCoordPageManage( XSecCoordData data )
		{
			InitializeComponent();
			m_Data = data;
			Init();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Init()
		{
			// The null check means repeated Init calls reuse the existing results form instead of
			// adding a second page.
			if( m_ResultsForm == null )
			{
				m_ResultsForm = new XSecCoordResultsForm( m_Data );
				// 最上位ページ
				Add( m_ResultsForm );
			}
			// Runs even when the form already existed, so Init always returns the manager to page
			// 0.
			MoveToTheStartPage( 0 );
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecCoordPageManage));
            this.SuspendLayout();
            // 
            // XSecCoordPageManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Name = "XSecCoordPageManage";
            this.ResumeLayout(false);

		}
		#endregion

	}
}
