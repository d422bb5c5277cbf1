/*
 * Drives the cross-section workflow as a set of pages over one shared XSecData. The manage-select,
 * instrument and first-parameter pages are created up front. The turning-point and width-center
 * pages are created on first use and then reused. The end-of-survey paths look for a center point
 * with XMeasureCalc. When none exists, width-width and BM-width height types get a prompt naming
 * the missing width or center height, with an offer to open the width-center page. Other height
 * types get a plain yes/no question. A Yes answer returns true, and the callers then close every
 * page.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using ObveDex.Mobile.Data;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.App;
using ObveDex.Mobile.DataOperation;

namespace ObveDex.Mobile.App
{
	internal sealed class XSectionPageManage : BaseFormPageManage
	{
		private System.ComponentModel.IContainer components;
		private XSecData m_Data;

        /// <summary>
        /// Callers pass one of these to AskEndModule to choose which confirmation path EndModule
        /// takes.
        /// </summary>
        internal enum XSectionMsrEndType
        {
            StationSetup = 0,
            FirstMsr = 1,
            NormalMsr = 2
        }
        
		private XSectionManageSelectForm m_Manage;
		private XSectionInstrumentForm m_XSectionInstrument;
		private XSectionFirstPrmForm m_XSectionFirstPrm;
		private TurningPointNewForm m_TuningPointNew;
		private XSectionWidthCenterForm m_XSectionWidthCenter;
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			//
			// BaseFormPageManage
			//
			this.panel_Top.Visible = false;
			this.panel_Bottom.Visible = false;

			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.MenuItemEndString = App.Properties.Resources.Msg_EndXSection;
			this.Name = "XSectionPageForm";
			this.panel_Button.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// The wait cursor is reset in finally, so it returns to normal even when setup fails.
		/// Exceptions are shown rather than rethrown, so construction still completes.
		/// </summary>
		public XSectionPageManage(XSecData data)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				this.m_Data = data;
				// The manager is registered on the data before Init creates the pages that receive
				// the same XSecData.
				this.m_Data.XSectionPageFrom = this;
				this.InitializeComponent();
				this.Init();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				ExceptionMessage.Show(ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
		private void Init()
		{
			// The null checks let Init run more than once without adding a page twice.
			if (this.m_Manage == null)
			{
				m_Manage = new XSectionManageSelectForm(this.m_Data.DataCenter, this.m_Data);
				this.Add(m_Manage);
			}

			if (this.m_XSectionInstrument == null)
			{
				this.m_XSectionInstrument = new XSectionInstrumentForm(this.m_Data);
				this.Add(this.m_XSectionInstrument);
			}

			if (this.m_XSectionFirstPrm == null)
			{
				this.m_XSectionFirstPrm = new XSectionFirstPrmForm(this.m_Data);
				this.Add(this.m_XSectionFirstPrm);
			}

			this.MoveToTheStartPage(0);
		}
		/// <summary>
		/// 横断管理クラスからのコールバック
		/// </summary>
		private void XSecManagEndCallBackFunc(object sender, EventArgs e)
		{
			// A null EventArgs means the manage screen was cancelled, so everything closes with
			// false and no question is asked. Otherwise it closes with true only after a Yes.
			if (e == null)			// 画面キャンセル
			{
				this.CloseAll(false);
				return;
			}

			string message = App.Properties.Resources.Mes_EndSurvey;
			if (AskEndSurvey(message))
			{
				this.CloseAll(true);
			}
		}
		/// <summary>
		/// The turning-point form is built once and reused. Each call replaces its ComboBoxString
		/// before the page is shown.
		/// </summary>
		internal void TuningPointNew(ComboBoxString input)
		{
			if (this.m_TuningPointNew == null)
			{
				this.m_TuningPointNew = new TurningPointNewForm(this.m_Data);
				this.Add(this.m_TuningPointNew);
			}

			this.m_TuningPointNew.ComboBoxString = input;
			this.MoveToThePage(this.m_TuningPointNew);
		}
		internal bool AskEndXSection()
		{
			return EndXSection();
		}
		/// <summary>
		/// Returns true only when the user answers Yes. If a center point is found, the
		/// station-setup question is asked instead of a center warning.
		/// </summary>
		private bool EndXSection()
        {
            XMeasureCalc calc = new XMeasureCalc(m_Data.DataCenter);
            XMeasurePnt mPnt = calc.FindCenter(this.m_Data.XMeasurePnts);

            if (XMeasureCalc.IsExistCenter(this.m_Data.XMeasurePnts,mPnt) == false)
            {
                if (this.m_Data.XMeasurePnts.HeightType == XMeasureCalc.WidthWidth || this.m_Data.XMeasurePnts.HeightType == XMeasureCalc.BMWidth)
                {
                    return AskCenterEndSurvey();
                }
                else
                {
                    return AskEndSurvey(App.Properties.Resources.QueMes_EndSurveyCenter);
                }
            }
            else
            {
                return AskEndSurvey(App.Properties.Resources.QueMes_StationSetup);
            }
		}
        /// <summary>
        /// The message is picked by which value is DataEmpty. If the width is empty and the height
        /// is set, it asks about the missing width length. If the width is set and the height is
        /// empty, it asks about the missing center height. If both are empty or both are set, the
        /// generic center message is used.
        /// </summary>
        private bool AskCenterEndSurvey()
        {
            if (this.m_Data.XMeasurePnts.WidthInput == Distance.DataEmpty && this.m_Data.XMeasurePnts.HeightBuff != Distance.DataEmpty)
            {
                return AskCenterEndSurvey(App.Properties.Resources.QueMes_EndSurveyNoWidthLength);
            }
            else if (this.m_Data.XMeasurePnts.WidthInput != Distance.DataEmpty && this.m_Data.XMeasurePnts.HeightBuff == Distance.DataEmpty)
            {
                return AskCenterEndSurvey(App.Properties.Resources.QueMes_EndSurveyNoCenterHeight);
            }
            else
            {
                return AskCenterEndSurvey(App.Properties.Resources.QueMes_EndSurveyCenter);
            }
        }
        /// <summary>
        /// A Yes on the first question ends the survey. A No leads to a second question, and a Yes
        /// there opens the width-center page. Either way false is returned, so the survey is not
        /// closed.
        /// </summary>
        private bool AskCenterEndSurvey(string message)
        {
            if (System.Windows.Forms.DialogResult.Yes == MesBox.Show(message, MessageBoxIcon.Question))
            {
                return true;
            }

            if (System.Windows.Forms.DialogResult.Yes == MesBox.Show(App.Properties.Resources.QueMes_InputWidthLength, MessageBoxIcon.Question))
            {
                MoveToThe_XSectionWidthCenterPage();
            }

            return false;
        }
        /// <summary>
        /// 横断センター設定へ移動
        /// </summary>
        private void MoveToThe_XSectionWidthCenterPage()
        {
            // Created on first use and reused afterwards, so its state survives between visits.
            if (this.m_XSectionWidthCenter == null)
            {
                this.m_XSectionWidthCenter = new XSectionWidthCenterForm(this.m_Data);
                this.Add(this.m_XSectionWidthCenter);
            }

            this.MoveToThePage(this.m_XSectionWidthCenter);
        }
		internal bool AskEndSurvey(string message)
		{
			if (System.Windows.Forms.DialogResult.Yes == MesBox.Show(message, MessageBoxIcon.Question))
			{
				return true;
			}

			return false;
		}
        internal void AskEndModule(XSectionMsrEndType input)
        {
            if (EndModule(input))
            {
                this.CloseAll(true);
            }
        }
        /// <summary>
        /// NormalMsr and any unlisted value both go to the center check.
        /// </summary>
        private bool EndModule(XSectionMsrEndType input)
        {
            switch (input)
            {
                case XSectionMsrEndType.StationSetup:
                    return AskEndSurveyModule(App.Properties.Resources.Mes_EndSurvey);

                case XSectionMsrEndType.FirstMsr:
                    return AskEndSurveyModule(App.Properties.Resources.QueMes_EndSurveyUncomplete);

                case XSectionMsrEndType.NormalMsr:
                default:
                    return AskCenterEndSurveyModule();
            }
        }
        /// <summary>
        /// If the database holds no XMeasurePnt rows under the current parent ID, only the given
        /// message is asked. Otherwise the same center check as NormalMsr applies.
        /// </summary>
        private bool AskEndSurveyModule(string message)
        {
            List<XMeasurePnt> xmPnts = new List<XMeasurePnt>();
            int parentID = m_Data.XMeasurePnts.XMeasurePntsID;

            XMeasureControl xMCon = new XMeasureControl((BaseDataCenter)m_Data.DataCenter);
            xmPnts = xMCon.SearchDbByParentID(parentID, null);

            if (xmPnts.Count == 0)
            {
                return AskEndSurvey(message);
            }

            return AskCenterEndSurveyModule();
        }
        /// <summary>
        /// Matches EndXSection except that a found center leads to Mes_EndSurvey rather than the
        /// station-setup question.
        /// </summary>
        private bool AskCenterEndSurveyModule()
        {
            XMeasureCalc calc = new XMeasureCalc(m_Data.DataCenter);
            XMeasurePnt mPnt = calc.FindCenter(this.m_Data.XMeasurePnts);

            if (!XMeasureCalc.IsExistCenter(this.m_Data.XMeasurePnts, mPnt))
            {
                if (this.m_Data.XMeasurePnts.HeightType
                    == XMeasureCalc.WidthWidth
                    || this.m_Data.XMeasurePnts.HeightType
                    == XMeasureCalc.BMWidth)
                {
                    return AskCenterEndSurvey();
                }
                else
                {
                    return AskEndSurvey(App.Properties.Resources.QueMes_EndSurveyCenter);
                }
            }
            else
            {
                return AskEndSurvey(App.Properties.Resources.Mes_EndSurvey);
            }
        }
	}
}
