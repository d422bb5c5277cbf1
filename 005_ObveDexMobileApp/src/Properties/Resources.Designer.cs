namespace ObveDex.Mobile.App.Properties {
    /// <summary>
    ///   厳密に型指定されたリソース クラスなどを検索するメソッドが含まれています。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが
    // ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
        ///   このリソース クラスを使用して、すべての資源検索に対する現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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
        ///   P0 (+)の文字列を検索します。
        /// </summary>
        internal static string Draw_CrossPoint {
            get {
                return ResourceManager.GetString("Draw_CrossPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基準点 の文字列を検索します。
        /// </summary>
        internal static string Draw_SvPoint {
            get {
                return ResourceManager.GetString("Draw_SvPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オフセットのパラメータの方向、座標の算出方法、高さの算出方法を
        ///指定して下さい。
        ///
        ///   ［方向］
        ///       　　[  右  ]、[  左  ]
        ///
        ///   ［高さの算出方法］
        ///      　　[  P1の高さ固定  ]、
        ///　　          [  P1の高さを計測して設定  ]
        /// の文字列を検索します。
        /// </summary>
        internal static string Help_Line_OffsetPrm {
            get {
                return ResourceManager.GetString("Help_Line_OffsetPrm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オフセットを算出するための座標の指定方法を
        ///指定して下さい。
        ///
        ///   [  登録座標から読み込み（P1、P2）  ]、
        ///　　　　　[  P1、P2点を計測して設定  ]
        /// の文字列を検索します。
        /// </summary>
        internal static string Help_Line_P1P2Way {
            get {
                return ResourceManager.GetString("Help_Line_P1P2Way", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録座標からP1、P2を読込む場合の
        ///　「次へ」ボタンを押して下さい。
        ///　　　　　　　　　　　　　
        ///　　　
        /// の文字列を検索します。
        /// </summary>
        internal static string Help_LineOffsetDB {
            get {
                return ResourceManager.GetString("Help_LineOffsetDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   P1、P2を測量より読込む場合の
        ///　「次へ」ボタンを押して下さい。
        ///　 　　　　　
        ///　　　　
        ///　
        /// の文字列を検索します。
        /// </summary>
        internal static string Help_LineOffsetSv {
            get {
                return ResourceManager.GetString("Help_LineOffsetSv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   高さ の文字列を検索します。
        /// </summary>
        internal static string ListView_OffsetHeight {
            get {
                return ResourceManager.GetString("ListView_OffsetHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   長さ の文字列を検索します。
        /// </summary>
        internal static string ListView_OffsetLength {
            get {
                return ResourceManager.GetString("ListView_OffsetLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   幅 の文字列を検索します。
        /// </summary>
        internal static string ListView_OffsetWidth {
            get {
                return ResourceManager.GetString("ListView_OffsetWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   前の画面に戻ってもよろしいですか？ の文字列を検索します。
        /// </summary>
        internal static string MsgConfirmBack {
            get {
                return ResourceManager.GetString("MsgConfirmBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標値が不正です の文字列を検索します。
        /// </summary>
        internal static string MsgErrorInvalidCoord {
            get {
                return ResourceManager.GetString("MsgErrorInvalidCoord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パラメータが不正です の文字列を検索します。
        /// </summary>
        internal static string MsgErrorParameter {
            get {
                return ResourceManager.GetString("MsgErrorParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標値が同じ値です の文字列を検索します。
        /// </summary>
        internal static string MsgErrorSameCoord {
            get {
                return ResourceManager.GetString("MsgErrorSameCoord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現状の設定の座標、高さを登録座標から読み込みます の文字列を検索します。
        /// </summary>
        internal static string MsgInputFromDV {
            get {
                return ResourceManager.GetString("MsgInputFromDV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現状の設定の座標、高さを測量より読み込みます の文字列を検索します。
        /// </summary>
        internal static string MsgInputFromSV {
            get {
                return ResourceManager.GetString("MsgInputFromSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基準点 P1を測量、計測してください の文字列を検索します。
        /// </summary>
        internal static string MsgObserveP1 {
            get {
                return ResourceManager.GetString("MsgObserveP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基準点 P2を測量、計測してください の文字列を検索します。
        /// </summary>
        internal static string MsgObserveP2 {
            get {
                return ResourceManager.GetString("MsgObserveP2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   測量点もしくは測量統合点から読み込みます の文字列を検索します。
        /// </summary>
        internal static string MsgSetBySurvey {
            get {
                return ResourceManager.GetString("MsgSetBySurvey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標値を再度読み込みます の文字列を検索します。
        /// </summary>
        internal static string MsgSetFromDB {
            get {
                return ResourceManager.GetString("MsgSetFromDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BP EP 間の距離 の文字列を検索します。
        /// </summary>
        internal static string MSR_BPEP {
            get {
                return ResourceManager.GetString("MSR_BPEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   観測点座標 の文字列を検索します。
        /// </summary>
        internal static string ObservePoint {
            get {
                return ResourceManager.GetString("ObservePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設置情報データを全消去してもよろしいですか？ の文字列を検索します。
        /// </summary>
        internal static string QueMes_ClearStationSetup {
            get {
                return ResourceManager.GetString("QueMes_ClearStationSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   測量データを全消去してもよろしいですか？ の文字列を検索します。
        /// </summary>
        internal static string QueMes_ClearSurvey {
            get {
                return ResourceManager.GetString("QueMes_ClearSurvey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在の光波によるオフセットの観測を登録を終了してもよろしいですか？ の文字列を検索します。
        /// </summary>
        internal static string QueMes_EndStakeout {
            get {
                return ResourceManager.GetString("QueMes_EndStakeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   P0 の文字列を検索します。
        /// </summary>
        internal static string StakeoutPoint {
            get {
                return ResourceManager.GetString("StakeoutPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ＢＰＥＰ間距離　計測確認画面 の文字列を検索します。
        /// </summary>
        internal static string Title_LineBPEP {
            get {
                return ResourceManager.GetString("Title_LineBPEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BP EP間距離[m] の文字列を検索します。
        /// </summary>
        internal static string Title_LineBPEP1 {
            get {
                return ResourceManager.GetString("Title_LineBPEP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オフセット杭打ち [ ローカル ] の文字列を検索します。
        /// </summary>
        internal static string TitleStakeoutOffset {
            get {
                return ResourceManager.GetString("TitleStakeoutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VD の文字列を検索します。
        /// </summary>
        internal static string VirticalDistance {
            get {
                return ResourceManager.GetString("VirticalDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   観測点座標を計測してください の文字列を検索します。
        /// </summary>
        internal static string WarMes_MeasurePoint {
            get {
                return ResourceManager.GetString("WarMes_MeasurePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録座標にデータが見つかりません の文字列を検索します。
        /// </summary>
        internal static string WarMes_NotCoordData {
            get {
                return ResourceManager.GetString("WarMes_NotCoordData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   座標値が同じ値です の文字列を検索します。
        /// </summary>
        internal static string WarMes_SamePoint {
            get {
                return ResourceManager.GetString("WarMes_SamePoint", resourceCulture);
            }
        }
    }
}
