#pragma warning disable 1591

namespace ObveDex.Mobile.App.Properties {
    
    
    /// <summary>
    ///   強く型指定されたリソース クラスです。文字列の検索などを行います。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
        ///   すべてについて、現在のスレッドの CurrentUICulture プロパティをオーバーライドします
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
        
        internal static string ButtonXSecRoad_ToMap {
            get {
                return ResourceManager.GetString("ButtonXSecRoad_ToMap", resourceCulture);
            }
        }
        
        internal static string ButtonXSecRoad_ToXSec {
            get {
                return ResourceManager.GetString("ButtonXSecRoad_ToXSec", resourceCulture);
            }
        }
        
        internal static string Draw_BMPoint {
            get {
                return ResourceManager.GetString("Draw_BMPoint", resourceCulture);
            }
        }
        
        internal static string Draw_CenterPoint {
            get {
                return ResourceManager.GetString("Draw_CenterPoint", resourceCulture);
            }
        }
        
        internal static string Draw_Dir_Direction {
            get {
                return ResourceManager.GetString("Draw_Dir_Direction", resourceCulture);
            }
        }
        
        internal static string Draw_Dir_Light {
            get {
                return ResourceManager.GetString("Draw_Dir_Light", resourceCulture);
            }
        }
        
        internal static string Draw_Dir_Reft {
            get {
                return ResourceManager.GetString("Draw_Dir_Reft", resourceCulture);
            }
        }
        
        internal static string Draw_Dir_StartPos {
            get {
                return ResourceManager.GetString("Draw_Dir_StartPos", resourceCulture);
            }
        }
        
        internal static string Draw_Dir_SurveyPos {
            get {
                return ResourceManager.GetString("Draw_Dir_SurveyPos", resourceCulture);
            }
        }
        
        internal static string Draw_Height {
            get {
                return ResourceManager.GetString("Draw_Height", resourceCulture);
            }
        }
        
        internal static string Draw_Instrument_OnTheXSection {
            get {
                return ResourceManager.GetString("Draw_Instrument_OnTheXSection", resourceCulture);
            }
        }
        
        internal static string Draw_Instrument_Other {
            get {
                return ResourceManager.GetString("Draw_Instrument_Other", resourceCulture);
            }
        }
        
        internal static string Draw_Instrument_Pos {
            get {
                return ResourceManager.GetString("Draw_Instrument_Pos", resourceCulture);
            }
        }
        
        internal static string Draw_StartPos {
            get {
                return ResourceManager.GetString("Draw_StartPos", resourceCulture);
            }
        }
    
        internal static string Draw_WidthLength {
            get {
                return ResourceManager.GetString("Draw_WidthLength", resourceCulture);
            }
        }
        
        internal static string Draw_WidthPoint {
            get {
                return ResourceManager.GetString("Draw_WidthPoint", resourceCulture);
            }
        }
        
        internal static string Help_Height_BM {
            get {
                return ResourceManager.GetString("Help_Height_BM", resourceCulture);
            }
        }
        
        internal static string Help_Height_Center {
            get {
                return ResourceManager.GetString("Help_Height_Center", resourceCulture);
            }
        }
        
        internal static string Help_Height_Width {
            get {
                return ResourceManager.GetString("Help_Height_Width", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_BMCenter {
            get {
                return ResourceManager.GetString("Help_Instrument_BMCenter", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_BMWidth {
            get {
                return ResourceManager.GetString("Help_Instrument_BMWidth", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_Center {
            get {
                return ResourceManager.GetString("Help_Instrument_Center", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_OnTheXSection {
            get {
                return ResourceManager.GetString("Help_Instrument_OnTheXSection", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_Other {
            get {
                return ResourceManager.GetString("Help_Instrument_Other", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_Prev {
            get {
                return ResourceManager.GetString("Help_Instrument_Prev", resourceCulture);
            }
        }
        
        internal static string Help_Instrument_Width {
            get {
                return ResourceManager.GetString("Help_Instrument_Width", resourceCulture);
            }
        }
        
        internal static string Help_PrmFirst {
            get {
                return ResourceManager.GetString("Help_PrmFirst", resourceCulture);
            }
        }
        
        internal static string Help_RoadInitial {
            get {
                return ResourceManager.GetString("Help_RoadInitial", resourceCulture);
            }
        }
        
        internal static string Help_TPNew {
            get {
                return ResourceManager.GetString("Help_TPNew", resourceCulture);
            }
        }
        
        internal static string Help_XSec_Pole {
            get {
                return ResourceManager.GetString("Help_XSec_Pole", resourceCulture);
            }
        }
        
        internal static string HELP_XSecCoord_WidthHeitCent_3 {
            get {
                return ResourceManager.GetString("HELP_XSecCoord_WidthHeitCent_3", resourceCulture);
            }
        }
        
        internal static string Label_XSecHeight {
            get {
                return ResourceManager.GetString("Label_XSecHeight", resourceCulture);
            }
        }
        
        internal static string Label_XSecHeight_Width {
            get {
                return ResourceManager.GetString("Label_XSecHeight_Width", resourceCulture);
            }
        }
        
        internal static string Label_XSecLength {
            get {
                return ResourceManager.GetString("Label_XSecLength", resourceCulture);
            }
        }
        
        internal static string ListView_Colomn_Date {
            get {
                return ResourceManager.GetString("ListView_Colomn_Date", resourceCulture);
            }
        }
        
        internal static string ListView_Column_Colum {
            get {
                return ResourceManager.GetString("ListView_Column_Colum", resourceCulture);
            }
        }
        
        internal static string ListView_Column_Data {
            get {
                return ResourceManager.GetString("ListView_Column_Data", resourceCulture);
            }
        }
        
        internal static string ListView_Pole_Height {
            get {
                return ResourceManager.GetString("ListView_Pole_Height", resourceCulture);
            }
        }
        
        internal static string ListView_Pole_Width {
            get {
                return ResourceManager.GetString("ListView_Pole_Width", resourceCulture);
            }
        }

        internal static string ListView_TPPoint {
            get {
                return ResourceManager.GetString("ListView_TPPoint", resourceCulture);
            }
        }
        
        internal static string Mes_EndSurvey {
            get {
                return ResourceManager.GetString("Mes_EndSurvey", resourceCulture);
            }
        }
        
        internal static string Mes_SavePoleData {
            get {
                return ResourceManager.GetString("Mes_SavePoleData", resourceCulture);
            }
        }
        
        internal static string MessageConfirmStnClear {
            get {
                return ResourceManager.GetString("MessageConfirmStnClear", resourceCulture);
            }
        }
        
        internal static string MessageSightTarget {
            get {
                return ResourceManager.GetString("MessageSightTarget", resourceCulture);
            }
        }
        
        internal static string Msg_EndXSection {
            get {
                return ResourceManager.GetString("Msg_EndXSection", resourceCulture);
            }
        }
        
        internal static string Msr_Title_Height {
            get {
                return ResourceManager.GetString("Msr_Title_Height", resourceCulture);
            }
        }
        
        internal static string Msr_Title_Length {
            get {
                return ResourceManager.GetString("Msr_Title_Length", resourceCulture);
            }
        }
        
        internal static string PointName {
            get {
                return ResourceManager.GetString("PointName", resourceCulture);
            }
        }
        
        internal static string QueMes_ClearStationSetup {
            get {
                return ResourceManager.GetString("QueMes_ClearStationSetup", resourceCulture);
            }
        }
        
        internal static string QueMes_ContinueHeight {
            get {
                return ResourceManager.GetString("QueMes_ContinueHeight", resourceCulture);
            }
        }
        
        internal static string QueMes_DeletePoleData {
            get {
                return ResourceManager.GetString("QueMes_DeletePoleData", resourceCulture);
            }
        }
        
        internal static string QueMes_EndPole {
            get {
                return ResourceManager.GetString("QueMes_EndPole", resourceCulture);
            }
        }
        
        internal static string QueMes_EndSurveyCenter {
            get {
                return ResourceManager.GetString("QueMes_EndSurveyCenter", resourceCulture);
            }
        }
        
        internal static string QueMes_EndSurveyNoCenterHeight {
            get {
                return ResourceManager.GetString("QueMes_EndSurveyNoCenterHeight", resourceCulture);
            }
        }
        
        internal static string QueMes_EndSurveyNoWidthLength {
            get {
                return ResourceManager.GetString("QueMes_EndSurveyNoWidthLength", resourceCulture);
            }
        }
        
        internal static string QueMes_EndSurveyUncomplete {
            get {
                return ResourceManager.GetString("QueMes_EndSurveyUncomplete", resourceCulture);
            }
        }
        
        internal static string QueMes_EndXSecCoordSurvey {
            get {
                return ResourceManager.GetString("QueMes_EndXSecCoordSurvey", resourceCulture);
            }
        }
        
        internal static string QueMes_InputWidthLength {
            get {
                return ResourceManager.GetString("QueMes_InputWidthLength", resourceCulture);
            }
        }
        
        internal static string QueMes_NotHeightData {
            get {
                return ResourceManager.GetString("QueMes_NotHeightData", resourceCulture);
            }
        }
        
        internal static string QueMes_StationSetup {
            get {
                return ResourceManager.GetString("QueMes_StationSetup", resourceCulture);
            }
        }
        
        internal static string Title_OpenCenter {
            get {
                return ResourceManager.GetString("Title_OpenCenter", resourceCulture);
            }
        }
        
        internal static string Title_PerspectiveMeasure {
            get {
                return ResourceManager.GetString("Title_PerspectiveMeasure", resourceCulture);
            }
        }
        
        internal static string Title_XSecCLOffset {
            get {
                return ResourceManager.GetString("Title_XSecCLOffset", resourceCulture);
            }
        }
        
        internal static string Title_XSecDiff {
            get {
                return ResourceManager.GetString("Title_XSecDiff", resourceCulture);
            }
        }
        
        internal static string Title_XSecDiffElev {
            get {
                return ResourceManager.GetString("Title_XSecDiffElev", resourceCulture);
            }
        }
        
        internal static string TitleSurveyXSecCoord {
            get {
                return ResourceManager.GetString("TitleSurveyXSecCoord", resourceCulture);
            }
        }
        
        internal static string TitleSurveyXSecRoad {
            get {
                return ResourceManager.GetString("TitleSurveyXSecRoad", resourceCulture);
            }
        }
        
        internal static string TitleSurveyXSection {
            get {
                return ResourceManager.GetString("TitleSurveyXSection", resourceCulture);
            }
        }
        
        internal static string TitleSurveyXSecWL {
            get {
                return ResourceManager.GetString("TitleSurveyXSecWL", resourceCulture);
            }
        }
        
        internal static string View_Button_Del {
            get {
                return ResourceManager.GetString("View_Button_Del", resourceCulture);
            }
        }
        
        internal static string View_Button_Edit {
            get {
                return ResourceManager.GetString("View_Button_Edit", resourceCulture);
            }
        }
        
        internal static string View_Button_Init {
            get {
                return ResourceManager.GetString("View_Button_Init", resourceCulture);
            }
        }
        
        internal static string View_Button_Next {
            get {
                return ResourceManager.GetString("View_Button_Next", resourceCulture);
            }
        }
        
        internal static string View_Button_OK {
            get {
                return ResourceManager.GetString("View_Button_OK", resourceCulture);
            }
        }
        
        internal static string View_Button_Survey {
            get {
                return ResourceManager.GetString("View_Button_Survey", resourceCulture);
            }
        }
        
        internal static string View_GroupBox_BM {
            get {
                return ResourceManager.GetString("View_GroupBox_BM", resourceCulture);
            }
        }
        
        internal static string View_GroupBox_Center {
            get {
                return ResourceManager.GetString("View_GroupBox_Center", resourceCulture);
            }
        }
        
        internal static string View_Height_Instrument {
            get {
                return ResourceManager.GetString("View_Height_Instrument", resourceCulture);
            }
        }
        
        internal static string View_Height_Target {
            get {
                return ResourceManager.GetString("View_Height_Target", resourceCulture);
            }
        }
        
        internal static string View_Instrument {
            get {
                return ResourceManager.GetString("View_Instrument", resourceCulture);
            }
        }
        
        internal static string View_Length_Eccentric {
            get {
                return ResourceManager.GetString("View_Length_Eccentric", resourceCulture);
            }
        }
        
        internal static string View_Length_Width {
            get {
                return ResourceManager.GetString("View_Length_Width", resourceCulture);
            }
        }
        
        internal static string View_Position {
            get {
                return ResourceManager.GetString("View_Position", resourceCulture);
            }
        }
        
        internal static string View_Ref_CenterLeft {
            get {
                return ResourceManager.GetString("View_Ref_CenterLeft", resourceCulture);
            }
        }
        
        internal static string View_Ref_CenterRight {
            get {
                return ResourceManager.GetString("View_Ref_CenterRight", resourceCulture);
            }
        }
        
        internal static string View_Ref_Prev_Left {
            get {
                return ResourceManager.GetString("View_Ref_Prev_Left", resourceCulture);
            }
        }
        
        internal static string View_Ref_PrevRight {
            get {
                return ResourceManager.GetString("View_Ref_PrevRight", resourceCulture);
            }
        }
        
        internal static string View_Ref_TPLeft {
            get {
                return ResourceManager.GetString("View_Ref_TPLeft", resourceCulture);
            }
        }
        
        internal static string View_Ref_TPRight {
            get {
                return ResourceManager.GetString("View_Ref_TPRight", resourceCulture);
            }
        }
        
        internal static string View_Ref_WidthLeft {
            get {
                return ResourceManager.GetString("View_Ref_WidthLeft", resourceCulture);
            }
        }
        
        internal static string View_Ref_WidthRight {
            get {
                return ResourceManager.GetString("View_Ref_WidthRight", resourceCulture);
            }
        }
        
        internal static string View_StartPos_BM_Center {
            get {
                return ResourceManager.GetString("View_StartPos_BM_Center", resourceCulture);
            }
        }
        
        internal static string View_StartPos_BM_Width {
            get {
                return ResourceManager.GetString("View_StartPos_BM_Width", resourceCulture);
            }
        }
        
        internal static string View_StartPos_Center {
            get {
                return ResourceManager.GetString("View_StartPos_Center", resourceCulture);
            }
        }
        
        internal static string View_StartPos_Forward {
            get {
                return ResourceManager.GetString("View_StartPos_Forward", resourceCulture);
            }
        }
        
        internal static string View_StartPos_TP {
            get {
                return ResourceManager.GetString("View_StartPos_TP", resourceCulture);
            }
        }
        
        internal static string View_StartPos_Width {
            get {
                return ResourceManager.GetString("View_StartPos_Width", resourceCulture);
            }
        }
        
        internal static string View_Title_PoleEdit {
            get {
                return ResourceManager.GetString("View_Title_PoleEdit", resourceCulture);
            }
        }
        
        internal static string View_Title_PoleInput {
            get {
                return ResourceManager.GetString("View_Title_PoleInput", resourceCulture);
            }
        }
        
        internal static string View_Title_PoleSelected {
            get {
                return ResourceManager.GetString("View_Title_PoleSelected", resourceCulture);
            }
        }
        
        internal static string View_TypeChengePoint {
            get {
                return ResourceManager.GetString("View_TypeChengePoint", resourceCulture);
            }
        }
        
        internal static string View_TypeContinious {
            get {
                return ResourceManager.GetString("View_TypeContinious", resourceCulture);
            }
        }
        
        internal static string View_XSection {
            get {
                return ResourceManager.GetString("View_XSection", resourceCulture);
            }
        }
        
        internal static string View_XSectionName {
            get {
                return ResourceManager.GetString("View_XSectionName", resourceCulture);
            }
        }
        
        internal static string WarMes_DeleteBS {
            get {
                return ResourceManager.GetString("WarMes_DeleteBS", resourceCulture);
            }
        }
        
        internal static string WarMes_EntPoleData {
            get {
                return ResourceManager.GetString("WarMes_EntPoleData", resourceCulture);
            }
        }
        
        internal static string WarMes_InputData {
            get {
                return ResourceManager.GetString("WarMes_InputData", resourceCulture);
            }
        }
        
        internal static string WarMes_NoMoreCreateTP {
            get {
                return ResourceManager.GetString("WarMes_NoMoreCreateTP", resourceCulture);
            }
        }
        
        internal static string WarMes_NotEditData {
            get {
                return ResourceManager.GetString("WarMes_NotEditData", resourceCulture);
            }
        }
        
        internal static string WarMes_SamePointName {
            get {
                return ResourceManager.GetString("WarMes_SamePointName", resourceCulture);
            }
        }
        
        internal static string WarMes_SameTPName {
            get {
                return ResourceManager.GetString("WarMes_SameTPName", resourceCulture);
            }
        }
        
        internal static string WarMes_SelectHeightCenterCoord {
            get {
                return ResourceManager.GetString("WarMes_SelectHeightCenterCoord", resourceCulture);
            }
        }
        
        internal static string WarMes_SelectHeightRefCoord {
            get {
                return ResourceManager.GetString("WarMes_SelectHeightRefCoord", resourceCulture);
            }
        }
        
        internal static string WarMes_Va0isAvairable {
            get {
                return ResourceManager.GetString("WarMes_Va0isAvairable", resourceCulture);
            }
        }
        
        internal static string WarningCannotCalcXSection {
            get {
                return ResourceManager.GetString("WarningCannotCalcXSection", resourceCulture);
            }
        }
        
        internal static string WarningNoCalc {
            get {
                return ResourceManager.GetString("WarningNoCalc", resourceCulture);
            }
        }
        
        internal static string WarningNoNumber {
            get {
                return ResourceManager.GetString("WarningNoNumber", resourceCulture);
            }
        }
        
        internal static string WarningNoXSectionData {
            get {
                return ResourceManager.GetString("WarningNoXSectionData", resourceCulture);
            }
        }
    }
}
