/*
 * Holds the import options and the header, tables and blocks sections used during one DXF read,
 * and passes progress changes on to an optional callback. Each Load method replaces its section
 * with a new instance and hands this object to it, so that the section can read the options and
 * report progress.
 */
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.BgiManager.DXF
{
    /// <summary>
    /// DXF全体情報クラス
    /// </summary>
    internal class DxfInfo
    {
        /// <summary>進捗率計算用デリゲート</summary>
        private ImportProgressDelegate progressCallback_ = null;
        /// <summary>進捗率</summary>
        private int progressPercentage_ = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="expandBlocks">ブロック展開フラグ</param>
        /// <param name="importText">テキストインポートフラグ</param>
        /// <param name="progressCallback">進捗率計算用デリゲート</param>
        public DxfInfo(bool expandBlocks, bool importText, ImportProgressDelegate progressCallback)
        {
            ExpandBlocks = expandBlocks;
            ImportText = importText;

            // これから代入する為の対策
            HeaderSection = new DxfSectionHeader();
            TablesSection = new DxfSectionTables();
            BlocksSection = new DxfSectionBlocks();

            // 進捗
            progressCallback_ = progressCallback;
            // Starting at -1 makes the first assigned value, 0 included, count as a change, so the
            // callback fires for it.
            progressPercentage_ = -1;
        }


        /// <summary>
        /// ブロック展開フラグ取得
        /// </summary>
        public bool ExpandBlocks { get; private set; }

        /// <summary>
        /// テキストインポートフラグ
        /// </summary>
        public bool ImportText { get; private set; }


        /// <summary>
        /// ヘッダ情報セクション取得
        /// </summary>
        public DxfSectionHeader HeaderSection { get; private set; }

        /// <summary>
        /// テーブル情報セクション取得
        /// </summary>
        public DxfSectionTables TablesSection { get; private set; }

        /// <summary>
        /// ブロック情報セクション取得
        /// </summary>
        public DxfSectionBlocks BlocksSection { get; private set; }

        /// <summary>
        /// 進捗率を設定・取得
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                // Negative values, such as the initial -1, are reported as 0.
                if (progressPercentage_ >= 0) return progressPercentage_;
                else return 0;
            }
            set
            {
                // The callback runs only when the value actually changes, so assigning the same
                // percentage several times calls it once.
                if (progressPercentage_ != value)
                {
                    progressPercentage_ = value;
                    // With no callback, the new value is only stored.
                    if (progressCallback_ != null)
                        progressCallback_(progressPercentage_);
                }
            }
        }

        /// <summary>
        /// ヘッダ情報セクション読み込み
        /// </summary>
        /// <param name="dr">DXFリーダー</param>
        public void LoadHeader(DxfReader dr)
        {
            // Each call builds a new section, so each load starts from a new, empty section
            // object.
            HeaderSection = new DxfSectionHeader();
            HeaderSection.Load(dr, this);
        }

        /// <summary>
        /// テーブル情報セクション読み込み
        /// </summary>
        /// <param name="dr">DXFリーダー</param>
        public void LoadTables(DxfReader dr)
        {
            TablesSection = new DxfSectionTables();
            TablesSection.Load(dr, this);
        }

        /// <summary>
        /// ブロック情報セクション読み込み
        /// </summary>
        /// <param name="dr">DXFリーダー</param>
        public void LoadBlocks(DxfReader dr)
        {
            BlocksSection = new DxfSectionBlocks();
            BlocksSection.Load(dr, this);
        }
    }
}
