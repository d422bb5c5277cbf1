/*
 * Process-wide table of UI strings indexed by MessageIndex. The XML read callbacks fill entries
 * with SetString, and the forms read them with GetString. Storage is one static array sized by
 * MessageCount. An index outside the array is ignored by SetString and gives an empty string from
 * GetString, as does an entry that was never set.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace ObveDex.Mobile.App
{
    /// <summary>リソースファイル</summary>
    internal class Resource
    {
        /// <summary>
        /// Values run 0, 1, 2 and so on in declaration order. MessageCount must stay last because
        /// the array length is taken from it, so a new entry added before it gets a slot
        /// automatically.
        /// </summary>
        internal enum MessageIndex
        {
            #region - Message index -
            /// <summary>メニューアイテム終了</summary>
            MenuItemEndString,
            /// <summary>タイトルに「ヘルプ」 </summary>
            Help_FocusAndMsrP1,
            /// <summary>タイトルに「ヘルプ」 </summary>
            Help_FocusAndMsrP2,
            /// <summary>完了した</summary>
            Help_CalibSucceeded,

            /// <summary>SD</summary>
            Title_SD,
            /// <summary>Ofs</summary>
            Title_Ofs,
            /// <summary>Mag</summary>
            Title_Mag,

            /// <summary>+</summary>
            Btn_MeasureForm_INC,
            /// <summary>-</summary>
            Btn_MeasureForm_DEC,
            /// <summary>測定開始</summary>
            Btn_MeasureForm_StartMsr,
            /// <summary>測定中止</summary>
            Btn_MeasureForm_StopMsr,

            /// <summary>やり直し</summary>
            Btn_ResultForm_Redo,
            /// <summary>完了</summary>
            Btn_ResultForm_OK,

            /// <summary>機械を視準してください</summary>
            Mes_SightP1,
            /// <summary>遠くの目標物を視準してください</summary>
            Mes_SightP2,

            /// <summary>オートフォーカス校正機能を終了しますか？</summary>
            QueMes_EndSurvey,
            /// <summary>測定距離は2m ～ 4m でなければなりません</summary>
            WarMes_DistMustBe2To4m,
            /// <summary>測定距離は 100m 以上でなければなりません</summary>
            WarMes_DistMustBeOver100m,
            /// <summary>校正に失敗しました</summary>
            WarMes_CalibrationFailed,

            /// <summary>メッセージのボックスのタイトル - 質問</summary>
            QueMes_Title,
            /// <summary>メッセージのボックスのタイトル - 警告</summary>
            WarMes_Title,

            /// <summary>メッセージのボックスのボタン - OK</summary>
            MessageButtonOK,
            /// <summary>メッセージのボックスのボタン - キャンセル</summary>
            MessageButtonCancel,
            /// <summary>メッセージのボックスのボタン - はい</summary>
            MessageButtonYes,
            /// <summary>メッセージのボックスのボタン - いいえ</summary>
            MessageButtonNo,

            #endregion

            /// <summary>この値は、配列の要素数を取得するために用意されている</summary>
            MessageCount
        }

        /// <summary>文字列の保存場所</summary>
        private static string[] m_Strings = new string[ (int)MessageIndex.MessageCount ];

        internal static void SetString(MessageIndex index, XmlNode input)
        {
            // Enum values can hold any integer, so a cast such as (MessageIndex)(-1) is checked
            // here and ignored.
            if ( 0 <= (int)index && (int)index < m_Strings.Length )
            {
                // Stores the node's InnerText and replaces any earlier value for the same index.
                m_Strings[(int)index] = input.InnerText;
            }
        }

        internal static string GetString(MessageIndex index)
        {
            if ( 0 <= (int)index && (int)index < m_Strings.Length )
            {
                string s = m_Strings[ (int)index ];
                // A slot that was never filled returns String.Empty instead of null, so callers
                // can assign the result to Text without checking.
                return ( s == null ) ? String.Empty : s;
            }
            else
            {
                return String.Empty;
            }
        }
    }
}
