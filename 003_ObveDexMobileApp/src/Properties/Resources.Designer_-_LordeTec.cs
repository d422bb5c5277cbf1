/*
 * Gives typed access to the app's localized strings. ResourceManager is created on first use for
 * the Properties.Resources set in this assembly and then cached. Every string property looks up
 * its key through it, passing Culture. With Culture left null, lookups use the current thread's UI
 * culture; setting it changes the culture for all later lookups.
 */
namespace ObveDex.Mobile.App.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, so lookups fall back to the current UI culture.
        /// </summary>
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
                // Lazy creation: the first access builds the manager, and later accesses return
                // the cached one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObveDex.Mobile.App.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        /// Instruction text placed in the initial form's message box.
        /// </summary>
        internal static string MsgAngleDistSetParam {
            get {
                // GetString returns null when no value for the key is found in the culture
                // fallback chain.
                return ResourceManager.GetString("MsgAngleDistSetParam", resourceCulture);
            }
        }
        
        /// <summary>
        /// Confirmation shown before an HA zero set when a station is already set up.
        /// </summary>
        internal static string MsgClearCoordByZeroSet {
            get {
                return ResourceManager.GetString("MsgClearCoordByZeroSet", resourceCulture);
            }
        }
        
        internal static string MsgConfirmBack {
            get {
                return ResourceManager.GetString("MsgConfirmBack", resourceCulture);
            }
        }
        
        /// <summary>
        /// Warning shown by the initial form when the length is zero.
        /// </summary>
        internal static string MsgWarningLengthZero {
            get {
                return ResourceManager.GetString("MsgWarningLengthZero", resourceCulture);
            }
        }
        
        internal static string MSR_BPEP {
            get {
                return ResourceManager.GetString("MSR_BPEP", resourceCulture);
            }
        }
        
        /// <summary>
        /// Used both as the end-confirmation question in the initial form and as the stakeout
        /// form's EndMessage.
        /// </summary>
        internal static string QueMes_EndStakeout {
            get {
                return ResourceManager.GetString("QueMes_EndStakeout", resourceCulture);
            }
        }
        
        internal static string StakeoutPoint {
            get {
                return ResourceManager.GetString("StakeoutPoint", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title of the angle-distance stakeout menu entry.
        /// </summary>
        internal static string TitleStakeoutAngleDist {
            get {
                return ResourceManager.GetString("TitleStakeoutAngleDist", resourceCulture);
            }
        }
    }
}
