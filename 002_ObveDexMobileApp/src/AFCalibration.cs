/*
 * Holds the state of one autofocus calibration run, moves the user through its pages, and starts
 * the whole module as a modal dialog. AFCalibrationData carries the distance, pulse, offset and
 * magnification values that the pages share. It also converts distances between meters and
 * integers in units of 0.0001 m. Each of its three pages is created on first request, added to the
 * given parent page manager and then shown, and later requests reuse the same instance.
 */
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// オートフォーカス校正処理
	/// </summary>
	internal class AFCalibrationData
	{
		#region 定数定義

		/// <summary>
		/// フォーカスの目安となる最小・標準・最大距離
		/// </summary>
		public const int MinNearDistance	= 20000;
		/// <summary>フォーカスの目安となる最小・標準・最大距離</summary>
		public const int DefaultNearDistance	= 30000;
		/// <summary>フォーカスの目安となる最小・標準・最大距離</summary>
		public const int MaxNearDistance	= 40000;
		/// <summary>フォーカスの目安となる最小・標準・最大距離</summary>
		public const int MinFarDistance		= 1000000;
		/// <summary>フォーカスの目安となる最小・標準・最大距離</summary>
		public const int DefaultFarDistance	= 1000000;

		#endregion

		#region フィールド

		/// <summary>校正モード１ページ</summary>
		private AFCalibrationMeasureP1Form m_MsrP1Form			= null;
		/// <summary>校正モード２ページ</summary>
		private AFCalibrationMeasureP2Form m_MsrP2Form			= null;
		/// <summary>校正結果ページ</summary>
		private AFCalibrationResultForm m_ResultForm			= null;

		#endregion

		#region プロパティ

		/// <summary>至近距離設定値（単位：0.0001m）</summary>
		public int NearDist { get; set; }
		/// <summary>至近距離パルス値</summary>
		public int NearCount { get; set; }
		/// <summary>近距離設定値（単位：0.0001m）</summary>
		public int FarDist { get; set; }
		/// <summary>近距離パルス値</summary>
		public int FarCount { get; set; }
		/// <summary>オフセット値（単位：PLS）</summary>
		public int Offset { get; set; }
		/// <summary>倍率値</summary>
		public double Magnify { get; set; }
		#endregion

		#region メソッド

		/// <summary>
		/// 距離の単位をm単位の距離を0.0.0001m単位の整数距離に変換する
		/// </summary>
		/// <param name="distance">距離</param>
		/// <returns>単位を変えた距離</returns>
		public static int ToIntegerDistance(Distance distance)
		{
			// Values up to 100000 m are scaled by 10000 and rounded by adding 0.5 before the int
			// cast truncates. For example, 2.34567 m gives 23456.7 + 0.5 = 23457.2, stored as
			// 23457, and 3 m gives 30000, the DefaultNearDistance.
			if (!((double)distance > 100000))
			{
				return (int)(double)((distance * 10000) + 0.5);
			}
			else
			{
				// 距離が大きすぎる場合は、無限大とする
				return 1000000000;
			}
		}

		/// <summary>
		/// 0.0.0001m単位の整数距離を距離の単位をm単位に変換する
		/// </summary>
		/// <param name="integerDistance">整数距離</param>
		/// <returns>単位をもとにもどした距離</returns>
		public static Distance ToRealDistance(int integerDistance)
		{
			// Dividing by 10000.0 keeps the fraction (30000 becomes 3.0 m), and the double is then
			// converted to Distance.
			return integerDistance / 10000.0;
		}

		#region ページの移動

		/// <summary>
		/// 校正ページを起動する
		/// </summary>
		/// <param name="parent">親要素となるページ</param>
		public void MoveToTheP1MsrPage(BaseFormPageManage parent,bool skipActivate)
		{
			// The page is built and added to the parent only once per data object, and later calls
			// just navigate to the existing instance.
			if (m_MsrP1Form == null)
			{
				m_MsrP1Form = new AFCalibrationMeasureP1Form(this);

				// 親ページに追加する
				parent.Add(m_MsrP1Form);
			}

			// skipActivate picks MoveToTheStartPage instead of MoveToThePage for the same form.
			if (skipActivate)
			{
				parent.MoveToTheStartPage(m_MsrP1Form);
			}
			else
			{
				parent.MoveToThePage(m_MsrP1Form);
			}
		}

		/// <summary>
		/// 校正ページを起動する
		/// </summary>
		/// <param name="parent">親要素となるページ</param>
		public void MoveToTheP2MsrPage(BaseFormPageManage parent)
		{
			if (m_MsrP2Form == null)
			{
				m_MsrP2Form = new AFCalibrationMeasureP2Form(this);

				// 親ページに追加する
				parent.Add(m_MsrP2Form);
			}

			parent.MoveToThePage(m_MsrP2Form);
		}

		/// <summary>
		/// 校正結果ページを起動する
		/// </summary>
		/// <param name="parent">親要素となるページ</param>
		public void MoveToTheResultPage(BaseFormPageManage parent)
		{
			if (m_ResultForm == null)
			{
				m_ResultForm = new AFCalibrationResultForm(this);

				// 親ページに追加する
				parent.Add(m_ResultForm);
			}

			parent.MoveToThePage(m_ResultForm);
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// オートフォーカス校正クラス
	/// </summary>
	public class AFCalibration
	{
		#region 外部プログラムから起動する

		/// <summary>
		/// 校正モジュールの起動
		/// </summary>
		/// <returns>校正終了の理由</returns>
		public static DialogResult LoadCalibrationModule()
		{
			// The using block disposes the page manager form once the modal dialog has closed and
			// its result has been taken.
			using (AFCalibrationPageManageForm Form = new AFCalibrationPageManageForm())
			{
				return Form.ShowDialog();
			}
		}

		#endregion
	}
}
