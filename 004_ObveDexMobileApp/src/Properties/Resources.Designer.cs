namespace ObveDex.Mobile.App.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObveDex.Mobile.App.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドのすべての resource lookup にある CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   [全て選択] に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string Button_AllSelect {
            get {
                return ResourceManager.GetString("Button_AllSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [選択解除] に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string Button_UnSelect {
            get {
                return ResourceManager.GetString("Button_UnSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   画面を初期化してからリストを読み込みますので、しばらく時間がかかります の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string Help_ListInitialize {
            get {
                return ResourceManager.GetString("Help_ListInitialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データは破棄されます。よろしいですか？ の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgConfirmBack {
            get {
                return ResourceManager.GetString("MsgConfirmBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名対 の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string PointName {
            get {
                return ResourceManager.GetString("PointName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集した座標リストデータは破棄されます。
        ///よろしいですか？ の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string QueMes_CreateNewCoordList {
            get {
                return ResourceManager.GetString("QueMes_CreateNewCoordList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標リストに追加・変更したデータは破棄されます。
        ///よろしいですか？ の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string QueMes_EditCoordList {
            get {
                return ResourceManager.GetString("QueMes_EditCoordList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標系選択画面へ戻ります。
        ///よろしいですか？ の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string QueMes_EndStakeout {
            get {
                return ResourceManager.GetString("QueMes_EndStakeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   所得 の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string StakeoutPoint {
            get {
                return ResourceManager.GetString("StakeoutPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標系入力 の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string TitleStakeoutCoord {
            get {
                return ResourceManager.GetString("TitleStakeoutCoord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標点入力選択 の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string TitleStakeoutCoordList {
            get {
                return ResourceManager.GetString("TitleStakeoutCoordList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標リスト編集 の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string TitleStakeoutCoordPoint {
            get {
                return ResourceManager.GetString("TitleStakeoutCoordPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択がされていません の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string WarMes_NoSelectPoint {
            get {
                return ResourceManager.GetString("WarMes_NoSelectPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除を行うには最低1つ以上データを選択する必要があります の類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string WarMes_SelectListData {
            get {
                return ResourceManager.GetString("WarMes_SelectListData", resourceCulture);
            }
        }
    }
}
